/*
 * Animates the ship's health bar. ShowHpBar captures the current ship record, grows the trailing
 * bar from zero over the given time and then sets the current bar to the health fraction. Each
 * UpdateShipHp event sets the current bar at once and eases the trailing bar toward it over one
 * second. The event listener added during construction is removed in Dispose.
 */
using UnityEngine;
using FairyGUI;
namespace Game
{
    public class BuyuHpBar : GComponent
    {
        private GTextField fishName;

        private ShipData shipdata;
        private GImage curBar;
        private GImage moveBar;
        private Transition moveTran;

        public BuyuHpBar()
        {

        }

        public override void ConstructFromXML(FairyGUI.Utils.XML xml)
        {
            base.ConstructFromXML(xml);
            fishName = GetChild("n10").asTextField;
            curBar = GetChild("curBar").asImage;
            moveBar = GetChild("moveBar").asImage;
            moveTran = GetTransition("t0");

            GEventCenter<string>.Inst.AddEventListener("UpdateShipHp", onUpdateShipHp);
        }

        public void ShowHpBar(float t)
        {
            shipdata = BuyuManager.Inst.Shipdata;
            visible = true;
            moveBar.width = 0;
            curBar.width = 0;
            // A running transition is stopped first so the new duration and values apply to a
            // fresh start.
            if (moveTran.playing)
            {
                moveTran.Stop();
            }
            moveTran.SetDuration("barStart", t);
            moveTran.SetValue("barStart", moveBar.width,30);
            moveTran.SetValue("barEnd", 368,30);
            moveTran.Play(overPlay);
        }
        void overPlay()
        {
            // Width is the health fraction times the full width of 368; for example, 30 of 120
            // health gives 92.
            curBar.width = (float)shipdata.CurHp / shipdata.maxHp * 368;
        }
     
        public void HideHpBar()
        {
            visible = false;
        }
      
        private void onUpdateShipHp(GEvent e)
        {
            if (shipdata == null)
            {
                return;
            }
            updateHp();
        }

        void updateHp(float t = 1)
        {
            curBar.width= (float)shipdata.CurHp / shipdata.maxHp * 368;
            if (moveTran.playing)
            {
                moveTran.Stop();
            }
            moveTran.SetDuration("barStart", t);
            moveTran.SetValue("barStart", moveBar.width,30);
            moveTran.SetValue("barEnd", curBar.width,30);
            moveTran.Play();
        }

        public override void Dispose()
        {
            GEventCenter<string>.Inst.RemoveEventListener("UpdateShipHp", onUpdateShipHp);
            base.Dispose();
        }
    }

}
