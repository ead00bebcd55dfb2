/*
 * Plays its transition playCount times in a row, then runs the optional callback once, removes
 * itself from its parent and disposes itself.
 */
using UnityEngine;
using FairyGUI;
using System;
namespace Game
{
    public class BuyuPicCom : GComponent
    {
        Transition t0;
        int picIndex;
        int playCount = 1;
        Action callback;
        public BuyuPicCom()
        {

        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            t0 = GetTransition("t0");
            // The high sorting order keeps this component drawn above other children of the same
            // parent.
            sortingOrder = 3000;
        }

        public void SetData(Action cb)
        {
            // A null callback leaves any earlier callback in place.
            if (cb != null)
            {
                callback = cb;
            }
            ShowPic();
        }
        public void ShowPic()
        {
            t0.Play(overPlay);
        }

        void overPlay()
        {
            picIndex++;
            // With playCount at 1, the first finish already takes the else branch.
            if (picIndex < playCount)
            {
                ShowPic();
            }
            else
            {
                if (callback != null)
                {
                    callback();
                    callback = null;
                }
                parent.RemoveChild(this);
                Dispose();
            }
        }
    }

}
