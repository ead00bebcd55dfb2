/*
 * Sets up the cat role's Spine animation and the BoneFollower that pins the role to a bone. Awake
 * swaps in the role data asset before hooking events, and the play methods start the default and
 * hit loops. ChangeBindBone and EnableBf let ShipRoleModel move the role between bones.
 */
using UnityEngine;
using System;

namespace Game
{
    public class RoleModel : MonoBehaviour
    {
        public Spine.Unity.SkeletonAnimation Anim;
        private Spine.Unity.BoneFollower bonefollower;

        private string curBoneName = String.Empty;

        public float AnimSpeed = 1f;

        void Awake()
        {
            Anim = GetComponent<Spine.Unity.SkeletonAnimation>();
            bonefollower = GetComponent<Spine.Unity.BoneFollower>();
            init();

            // Handlers are attached after init because Initialize(true) rebuilds the animation
            // state, and handlers on the old state would be lost.
            Anim.state.Complete += onComplete;
            Anim.state.Event += onEvent;
        }
        void onComplete(Spine.TrackEntry trackEntry)
        {
        }
        void onEvent(Spine.TrackEntry trackEntry, Spine.Event e)
        {
        }

        private void init()
        {
            SpineUtil.ChangeDataAsset(Anim, ResUtil.GetRoleDataAssetPath("zhujue_cat"));
            Anim.Initialize(true);
        }

        public void PlayFDefault()
        {
            SpineUtil.PlayAction(Anim, "fDefault", true);
        }

        public void PlayFBeHit()
        {
            // Unlike fDefault, the hit loop runs at AnimSpeed.
            SpineUtil.PlayAction(Anim, "fBeHit", true, AnimSpeed);
        }

        public void ChangeBindBone(string name)
        {
            // The last bone name is cached, so repeating a name skips SetBone.
            if (curBoneName != name)
            {
                bonefollower.SetBone(name);
                curBoneName = name;
            }
        }

        public void EnableBf(bool enable)
        {
            if (!enable)
            {
                bonefollower.enabled = false;
            }
            else
            {
                // Enabling also turns on Z following, which stays on after a later disable.
                bonefollower.enabled = true;
                bonefollower.followZPosition = true;
            }
        }
    }
}
