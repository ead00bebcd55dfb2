/*
 * One slider component edits either the music or the effect volume, chosen by the c1 page that
 * SetData sets: 0 for music, 1 for effects. The slider works in whole percents, and each change
 * writes percent / 100 to the sound manager.
 */
using FairyGUI;
using FairyGUI.Utils;
using UnityEngine;

namespace Game
{
    public class SoundSetCom : GComponent
    {
        Controller c1;
        GSlider bar;
        GTextField numText;
        public SoundSetCom() : base()
        {

        }
        public override void ConstructFromXML(XML xml)
        {
            base.ConstructFromXML(xml);
            c1 = GetController("c1");
            bar = GetChild("bar").asSlider;
            numText = GetChild("num").asTextField;
            bar.onChanged.Add(onChanged);
        }

        public void SetData(float volume, int type)
        {
            c1.selectedIndex = type;
            // Rounds to whole percents: a slider set to 40 stores 0.39999998, which shows as 40%.
            bar.value = (int)(volume + 0.5f);
            numText.text = bar.value + "%";
        }

        /// <summary>
        /// Drops the fraction: a slider at 57.8 sets a volume of 0.57 and shows 57%.
        /// </summary>
        void onChanged()
        {
            var volume = (int)bar.value;
            if(c1.selectedIndex ==0)
            {
                AppMain.Inst.SoundMgr.BgVol = volume * 0.01f;
                
                numText.text = volume+"%";
            }
            else
            {
                AppMain.Inst.SoundMgr.EffectVol = volume * 0.01f;
                numText.text = volume + "%";
            }
        }
    }
}
