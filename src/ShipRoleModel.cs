/*
 * Joins the ship and the cat role under one object and turns game actions into paired Spine
 * animations on both: attacks, hits, misses, death and level-ups. Awake finds the two child models
 * and adds flash effects. Start hooks the role's start and complete events, which rebind the role
 * to a bone, play mapped sounds and end a two-handed hold touch. Most actions go through
 * PlayAction, which queues default loops after one-shot clips and leaves the ship alone during a
 * level-up. isLongAttacking and endPos carry hold state between calls and events.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class ShipRoleModel : MonoBehaviour
    {
        /// <summary>
        /// Maps an animation name to a sound id. It is shared by every instance and built once from
        /// the cat sound table.
        /// </summary>
        private static Dictionary<string, int> soundDic;

        private ShipModel shipmodel;
        private RoleModel rolemodel;

        private HurtFlashEffect[] flashEffects;
        private Transform tanhao;

        /// <summary>
        /// Set by the hold attacks and cleared by PlayFDefault. While it is set, PlayFbeHit only
        /// plays its sound.
        /// </summary>
        private bool isLongAttacking = false;

        /// <summary>
        /// The touch position to end when a non-looping fHitHoldUpDown completes; -1 means there is
        /// none.
        /// </summary>
        private int endPos = -1;

        public float animSpeed = 1;

        /// <summary>
        /// Setting the property pushes the speed to both child models. Writing the public field
        /// animSpeed directly does not.
        /// </summary>
        public float AnimSpeed
        {
            get
            {
                return this.animSpeed;
            }
            set
            {
                this.animSpeed = value;
                this.shipmodel.AnimSpeed = value;
                this.rolemodel.AnimSpeed = value;
            }
        }

        /// <summary>
        /// Compared by EndAtacking, where an endType of -1 ends any hold.
        /// </summary>
        public int CurClickType = -1;

        void Awake()
        {
            buildSoundDic();
            shipmodel = this.gameObject.GetComponentInChildren<ShipModel>();
            rolemodel = this.gameObject.GetComponentInChildren<RoleModel>();
            // The ship and the role flash when hit; the prefab carried the effect on both.
            shipmodel.gameObject.AddComponent<HurtFlashEffect>();
            rolemodel.gameObject.AddComponent<HurtFlashEffect>();
            // Collected after the AddComponent calls, so the array holds the two new effects along
            // with any already in the children.
            flashEffects = this.gameObject.GetComponentsInChildren<HurtFlashEffect>();
            // tanhao is the transform of the first SpriteRenderer found in the children. SetTanhao
            // shows or hides it by scale.
            tanhao = this.gameObject.GetComponentInChildren<SpriteRenderer>().gameObject.transform;
        }

        void Start()
        {
            rolemodel.Anim.state.Complete += OnComplete;
            rolemodel.Anim.state.Start += onRoleStart;
        }

        private void buildSoundDic()
        {
            if (soundDic == null)
            {
                soundDic = new Dictionary<string, int>();
                CatSoundTemp temp;
                // Ids run from 1 to Count, and entries with sound id 0 are left out. An animation
                // name repeated among the rest makes Dictionary.Add throw.
                for (int i = 1; i <= AppMain.Inst.ConfigMgr.CatSoundConfig.Count; i++)
                {
                    temp = AppMain.Inst.ConfigMgr.CatSoundConfig.Get(i);
                    if (temp.soundID != 0)
                    {
                        soundDic.Add(temp.animation, temp.soundID);
                    }
                }
            }
        }

        public void SetSkin(int skinId)
        {
            SpineUtil.ChangeDataAsset(GetShipAnim(), "Model/Role/" + AppMain.Inst.ConfigMgr.ShipConfig.Get(skinId).model);
            GetShipAnim().Initialize(true);
        }

        private void onRoleStart(Spine.TrackEntry t)
        {
            // Any role animation other than the two holds puts the role back on characterSlot. The
            // hold methods set their own bone before their animation starts.
            if (t.Animation.Name != "fHitHoldUpDown" && t.Animation.Name != "fHitHold")
            {
                rolemodel.ChangeBindBone("characterSlot");
            }

            if (soundDic.ContainsKey(t.animation.name))
            {
                AppMain.Inst.SoundMgr.PlayQteSound(soundDic[t.animation.name]);
            }
        }

        private void OnComplete(Spine.TrackEntry t)
        {
            if (t.Animation.Name == "fHitHoldUpDown")
            {
                // Only the non-looping two-handed hold sets endPos, so a looping one ends no touch
                // here. Resetting endPos to -1 keeps EndTouch to one call.
                if (endPos != -1)
                {
                    QteClickMgr.Inst.EndTouch(endPos);
                    endPos = -1;
                }
            }
        }



        #region 动画相关

        public Spine.Unity.SkeletonAnimation GetShipAnim()
        {
            return shipmodel.Anim;
        }

        public RoleModel Rolemodel
        {
            get
            {
                return rolemodel;
            }
        }

        public void PlayFDefault()
        {
            // Back to default: any long attack has ended.
            isLongAttacking = false;
            PlayAction("fDefault", shipmodel.DefaultName, true, true);
        }

        //表情结束
        public void PlayShowEnd()
        {
            PlayAction("sQteShowEnd", shipmodel.DefaultName, false, true);
        }

        #region  改
        /// <summary>
        /// 打空
        /// </summary>
        public void PlayMiss0()
        {
            PlayAction("sHit", shipmodel.DefaultName, false, true);
        }

        /// <summary>
        /// 打失败
        /// </summary>
        public void PlayMissN()
        {
            // Both models play sBeHit once. PlayAction then returns the role to fDefault and the
            // ship to its level's idle.
            PlayAction("sBeHit", "sBeHit", false, false);
        }

        /// <summary>
        /// 加速
        /// </summary>
        public void PlaySpeedUp()
        {
            PlayAction("fDefault", "sSpeedup", false, true);
        }
        #endregion

        /// <summary>
        /// 我们的人物被打了
        /// </summary>
        public void PlayFbeHit()
        {
            AppMain.Inst.SoundMgr.PlayEffectById(32);
            // While a long attack is running, only the sound plays, so the hold animation is not
            // interrupted. PlayFDefault clears isLongAttacking.
            if (isLongAttacking)
            {
                return;
            }
            rolemodel.PlayFBeHit();
            SpineUtil.AddAction(rolemodel.Anim, "fDefault", true, 0f, animSpeed);
        }

        public void PlayDead()
        {
            Debug.Log("沉船");
            AppMain.Inst.SoundMgr.PlayEffectById(34);
            rolemodel.PlayFBeHit();
            // The ship's sDefeat plays once with nothing queued after it, and the role keeps
            // looping fBeHit.
            SpineUtil.PlayAction(shipmodel.Anim, "sDefeat", false,animSpeed);

        }

        public void PlayFishingFailed()
        {
            PlayAction("fDefault", shipmodel.DefaultName, false, true);
        }

        public void PlaySuprise()
        {
            // The surprise clip and the idle that follows run at speed 1, not animSpeed.
            SpineUtil.PlayAction(rolemodel.Anim, "fSurprise", false, 1f, 1);
            SpineUtil.AddAction(rolemodel.Anim, "idle", true, 0f, 1);
        }

        public void PlayIdle()
        {
            PlayAction("idle", "idle", true, true, true);
        }

        public void Onhit()
        {
            foreach (var flash in flashEffects)
            {
                flash.Flash();
            }
        }

        /// <summary>
        /// 播放动作
        /// </summary>
        /// <param name="rolename">角色动作名</param>
        /// <param name="shipname">船只动作名</param>
        /// <param name="roleloop">角色是否循环</param>
        /// <param name="shiploop">船只是否循环</param>
        private void PlayAction(string rolename, string shipname, bool roleloop, bool shiploop,
            bool changeSpeed = false)
        {
            // A changeSpeed of true plays at 1 rather than animSpeed; PlayIdle uses this.
            float speed = animSpeed;
            if (changeSpeed)
            {
                speed = 1f;
            }
            // A null or empty name leaves that model untouched, as the attack methods do for the
            // ship.
            if (!string.IsNullOrEmpty(rolename))
            {
                SpineUtil.PlayAction(rolemodel.Anim, rolename, roleloop, speed);
                // A one-shot role clip has fDefault queued after it, so the role returns to its
                // idle loop.
                if (!roleloop)
                {
                    SpineUtil.AddAction(rolemodel.Anim, "fDefault", true, 0f, speed);
                }
            }

            // The ship is skipped while a level-up clip plays. A one-shot ship clip is followed by
            // the idle for the ship's current level.
            if (!string.IsNullOrEmpty(shipname) && !shipmodel.IsLevelUp())
            {
                SpineUtil.PlayAction(shipmodel.Anim, shipname, shiploop, speed);
                if (!shiploop)
                {
                    SpineUtil.AddAction(shipmodel.Anim, shipmodel.DefaultName, true, 0f, speed);
                }
            }
        }
        #endregion


        #region 攻击

        /// <summary>
        /// 左击
        /// </summary>
        public void PlayLeftAttack()
        {
            PlayAction("fHitUp", string.Empty, false, true);
        }

        /// <summary>
        /// 右击
        /// </summary>
        public void PlayRightAttack()
        {
            PlayAction("fHitDown", string.Empty, false, true);
        }

        /// <summary>
        /// 持续左击表演
        /// </summary>
        public void PlayLeftAttacking(bool loop = true)
        {
            // The role is bound to the hold bone before the hold starts, and onRoleStart leaves it
            // in place for fHitHold.
            isLongAttacking = true;
            rolemodel.ChangeBindBone("fHoldUpPoint");
            PlayAction("fHitHold", string.Empty, loop, true);
        }

        /// <summary>
        /// 持续右击表演
        /// </summary>
        public void PlayRightAttacking(bool loop = true)
        {
            isLongAttacking = true;
            rolemodel.ChangeBindBone("fHoldDownPoint");
            PlayAction("fHitHold", string.Empty, loop, true);
        }

        /// <summary>
        /// 双击表演
        /// </summary>
        public void PlayTwoAttack()
        {
            PlayAction("fHitUpDown", string.Empty, false, true);
        }
        /// <summary>
        /// 持续双击
        /// </summary>
        public void PlayTwoAttacking(bool loop = true, int pos = 0)
        {
            rolemodel.ChangeBindBone("fHoldUpDownPoint");
            // Unlike the other holds, this bypasses PlayAction, so no fDefault is queued and no
            // speed is passed.
            SpineUtil.PlayAction(rolemodel.Anim, "fHitHoldUpDown", loop);
            // A one-shot hold remembers pos so that OnComplete can end that touch. A looping hold
            // counts as a long attack and clears any pending end.
            if (!loop)
            {
                endPos = pos;
            }
            else
            {
                isLongAttacking = true;
                endPos = -1;
            }
        }

        public void EndAtacking(int endType)
        {
            // For example, with CurClickType 2, EndAtacking(2) or EndAtacking(-1) returns to
            // default, while EndAtacking(1) does nothing.
            if (endType == CurClickType || endType == -1)
            {
                PlayFDefault();
            }
        }

        public void SetToDefault()
        {
            // Only a role still in the two-handed hold is reset.
            if (rolemodel.Anim.AnimationName == "fHitHoldUpDown")
            {
                PlayFDefault();
            }
        }
        #endregion

        //船升级
        public void LevelUp(int targetLevel)
        {
            shipmodel.LevelUp(targetLevel);
        }


        public void SetTanhao(bool show)
        {
            if (show)
            {
                // A scale of zero hides the mark; showing it gives it a small x and y scale.
                this.tanhao.localScale = new Vector3(0.1f, 0.1f, 34);
            }
            else
            {
                tanhao.localScale = Vector3.zero;
            }
        }
    }
}
