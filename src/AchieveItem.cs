/*
 * Renders one achievement row in a list: SetData fills the icon, name and description from the
 * record's template and picks the status page, and the reward button claims the award on the
 * stored record and then saves achievements. SetData must run before the reward button is clicked,
 * because the click handler uses the record that SetData stored.
 */
using UnityEngine;
using FairyGUI;
namespace Game
{
    public class AchieveItem : GButton
    {
        GLoader iconLoader;
        private GLoader awardLoader;
        private GTextField nameText;
        GTextField descText;
      
        NormalBtn goBtn;
        NormalBtn rewardBtn;
       
        Controller selectCon;
        Controller statusCon;

       

        /// <summary>
        /// Record last passed to SetData; the reward click acts on it, so a reused row claims for
        /// whatever record it was last bound to.
        /// </summary>
        AchieveData achievedata;
        public AchieveItem()
        {

        }
        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            iconLoader = GetChild("iconLoader").asLoader;
            awardLoader = GetChild("awardIcon").asLoader;
            nameText = GetChild("nameText").asTextField;
            descText = GetChild("descText").asTextField;
            // Both buttons are looked up by child name and cast with as, which gives null if the
            // child is not a NormalBtn; the handler registration below would then throw.
            goBtn = GetChild("n5").asCom as NormalBtn;
            rewardBtn = GetChild("n4").asCom as NormalBtn;
            selectCon = GetController("c2");
            statusCon = GetController("c1");
            goBtn.onClick.Add(clickGo);
            rewardBtn.onClick.Add(clickReward);
        }

        private void clickGo()
        {

        }
        private void clickReward()
        {
            achievedata.GetAward();
            // Status 3 is saved at once; nothing else saves the achievements before closing.
            AppMain.Inst.SaveMgr.SaveAchieve();
        }

        public void SetData(AchieveData data)
        {
            achievedata = data;
            iconLoader.url = string.Concat("Image/Achieve/", data.Temp.icon);
            nameText.text = data.Temp.name;
            descText.text = data.Temp.desc;
            awardLoader.url = AwardUrl();
            // The row is re-enabled on every bind because list rows are reused; without this, a
            // row that once showed status 3 would stay disabled for other records.
            enabled = true;
            // Statuses 0 and 1 select page 0. Statuses 2 and 3 both select page 1, and 3 also
            // disables the row. Any other value leaves the controller on the page it last had.
            switch (achievedata.Status)
            {
                case 0:
                case 1:
                    statusCon.selectedIndex = 0;
                    break;
                case 2:
                    statusCon.selectedIndex = 1;
                    break;
                case 3:
                    enabled = false;
                    statusCon.selectedIndex = 1;
                    break;
                default:
                    break;
            }

        }

        private string AwardUrl()
        {
            return string.Empty;
        }

    }

}
