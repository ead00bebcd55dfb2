/*
 * Category button that stores its category index and sets its title from text ids 301 to 305 for
 * types 0 to 4; any other type keeps the current title.
 */
using UnityEngine;
using FairyGUI;
using System;
namespace  Game
{ 
    public class AchieveTypeBtn : GButton
    {
        /// <summary>
        /// Read by the panel's click handler to pick which category to list.
        /// </summary>
        public Int32 AchieveType;

        public AchieveTypeBtn()
        {

        }

        public override void ConstructFromXML(FairyGUI.Utils.XML cxml)
        {
            base.ConstructFromXML(cxml);

        }

        public void SetData(Int32 type)
        {
            AchieveType = type;
            settitle();
        }

        void settitle()
        {
            switch(AchieveType)
            {
                case 0:
                    title = ResUtil.GetText(301);
                    break;
                case 1:
                    title = ResUtil.GetText(302);
                    break;
                case 2:
                    title = ResUtil.GetText(303);
                    break;
                case 3:
                    title = ResUtil.GetText(304);
                    break;
                case 4:
                    title = ResUtil.GetText(305);
                    break;
            }
        }
    }
}
