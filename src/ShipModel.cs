/*
 * Drives the ship's Spine skeleton through three levels. LevelUp records the new level first, so
 * DefaultName already names the target level's idle loop. Rises to level 2 play a clip forward.
 * Drops and the step to level 3 start a clip with negative speed and store a callback. Update
 * polls that track and runs the callback once its time nears zero.
 */
using UnityEngine;

namespace Game
{

    public class ShipModel : MonoBehaviour
    {
        private ShipTemp shiptemp;
        private ShipData shipdata;
        public Spine.Unity.SkeletonAnimation Anim;
        private int curLevel = 1;
        private Spine.TrackEntry reverseEntry;

        //总速度
        public float AnimSpeed = 1f;

        private System.Action replaycb;

        void Awake()
        {
            Anim = this.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
            init();
            Anim.Initialize(true);
        }

        void init()
        {
            SpineUtil.ChangeDataAsset(Anim, ResUtil.GetShipDataAssetPath("zhuti_chuan1"));
        }

        public void LevelUp(int targetlevel)
        {
            if (targetlevel == curLevel)
            {
                return;
            }
            int previousLevel = curLevel;
            curLevel = targetlevel;
            if (targetlevel < previousLevel)
            {
                // Drops are chosen by the level being left, not the one reached. Going from 3 to 2
                // runs Level3To1, and its callback then plays fDefault2 because curLevel is
                // already 2.
                switch (previousLevel)
                {
                    case 2:
                        Level2To1();
                        break;
                    case 3:
                        Level3To1();
                        break;
                }
            }
            else
            {
                // Rises are chosen by the level reached, so 1 to 3 runs only Level2To3. The sound
                // plays on every rise, whatever the target.
                switch (targetlevel)
                {
                    case 2:
                        Level1To2();
                        break;
                    case 3:
                        Level2To3();
                        break;
                }
                AppMain.Inst.SoundMgr.PlayEffectById(42); //升级音效
            }

        }

        public string DefaultName
        {
            get
            {
                switch (curLevel)
                {
                    case 1:
                        return "fDefault";
                    case 2:
                        return "fDefault2";
                    case 3:
                        return "fDefault3";
                }
                // Levels outside 1 to 3 fall back to the level-one loop.
                return "fDefault";
            }
        }

        void Update()
        {
            // A track time within 0.1 counts as the backward clip having reached its start.
            // reverseEntry is cleared before the callback, so the callback fires once.
            if (reverseEntry != null && Mathf.Abs(reverseEntry.AnimationTime) <= 0.1f)
            {
                reverseEntry = null;
                replaycb();
                replaycb = null;
            }
        }

        private void Level1To2()
        {
            if (GlobalData.Player.PStatus == PlayerStatus.Fishing)
            {
                QteModelMgr.ShowComboEffect();
            }
            SpineUtil.PlayAction(Anim, "fLevelup1", false, AnimSpeed);
            SpineUtil.AddAction(Anim, DefaultName, true, 0f, AnimSpeed);
        }

        private void Level2To3()
        {
            if (GlobalData.Player.PStatus == PlayerStatus.Fishing)
            {
                QteModelMgr.ShowComboEffect();
            }
            // fLevelup1 runs backward at three times AnimSpeed. level2To3Cb then plays fLevelup2
            // and queues the level-three idle.
            reverseEntry = playLevelUpAnim(-3f * AnimSpeed, "fLevelup1");
            replaycb = level2To3Cb;
        }

        private void Level2To1()
        {
            reverseEntry = playLevelUpAnim(-1f * AnimSpeed, "fLevelup1");
            replaycb = defaultPlay;
        }

        private void Level3To1()
        {
            Debug.Log("3to1 " + Time.time);
            reverseEntry = playLevelUpAnim(-2f * AnimSpeed, "fLevelup2");
            replaycb = defaultPlay;
        }

        private void defaultPlay()
        {
            SpineUtil.PlayAction(Anim, DefaultName, true,AnimSpeed);
        }

        private void level2To3Cb()
        {
            SpineUtil.PlayAction(Anim, "fLevelup2", true,AnimSpeed);
            SpineUtil.AddAction(Anim, DefaultName, true, 0f, AnimSpeed);
        }

        private Spine.TrackEntry playLevelUpAnim(float speed, string name)
        {
            return SpineUtil.RevertPlayAction(Anim, name, false, speed);
        }

        /// <summary>
        /// ShipRoleModel checks this so its ship animations do not cut a level-up clip short.
        /// </summary>
        public bool IsLevelUp()
        {
            if (Anim.AnimationName == "fLevelup2" || Anim.AnimationName == "fLevelup1")
            {
                return true;
            }
            return false;
        }
    }
}
