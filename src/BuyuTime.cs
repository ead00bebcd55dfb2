/*
 * Runs the timer transition over a given length, and pauses or resumes it by setting its time
 * scale to 0 or 1.
 */
using UnityEngine;
using FairyGUI;
namespace Game
{
    public class BuyuTime : GComponent
    {
        Transition fish;
        public BuyuTime()
        {

        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            fish = GetTransition("fish");
         
        }

        public void Play(float time)
        {
            // The start and barStart steps get the same duration so they run over the same time.
            fish.SetDuration("start", time);
            fish.SetDuration("barStart", time);
            fish.Play();
        }

        public void Pause()
        {
            fish.timeScale = 0;
        }
        public void Resume()
        {
            fish.timeScale = 1;
        }
    }

}
