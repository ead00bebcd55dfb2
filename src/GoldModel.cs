/*
 * Shows a one- or two-digit number on a pooled Spine effect that follows a bone of another
 * skeleton. LoadTex2d fills the shared NumTex array. Add sets the digits and attaches the effect
 * to a parent skeleton. PlayHit detaches it and plays the hit animation, and when that animation
 * completes the object goes back to BuyuManager's GoldPool, or is destroyed if there is no pool.
 * Over does the same release without the animation.
 */
using UnityEngine;

namespace Game
{
    public class GoldModel : MonoBehaviour
    {
        Spine.Unity.BoneFollower boneFollow;
        Spine.Unity.SkeletonAnimation Anim;

        public string idleName = "effect";
        public string boneName = "root";
        public string hitName = "effect";

        /// <summary>
        /// Indexes 0 to 9 hold the digit images and index 10 holds the num-alpha image, which
        /// SetNum uses for an empty digit. The array is shared by all instances and stays null
        /// until LoadTex2d runs.
        /// </summary>
        public static Texture2D[] NumTex = new Texture2D[11];

        // Use this for initialization
        void Awake()
        {
            boneFollow = GetComponent<Spine.Unity.BoneFollower>();
            Anim = GetComponent<Spine.Unity.SkeletonAnimation>();
            Anim.state.Complete += hitOver;
        }

        public static void LoadTex2d()
        {
            for (int i = 0; i < 11; i++)
            {
                Texture2D tex = null;
                if (i < 10)
                {
                    tex = AppMain.Inst.ResMgr.Load("Image/GoldNum/num-" + i) as Texture2D;
                }
                else
                {
                    tex = AppMain.Inst.ResMgr.Load("Image/GoldNum/num-alpha") as Texture2D;
                }
                NumTex[i] = tex;
            }
        }

        public void Add(Spine.Unity.SkeletonAnimation parentAnim, int num)
        {
            SetNum(num);
            boneFollow.enabled = true;
            // The follower takes the parent bone's position but neither its flip nor its rotation,
            // so the number stays upright.
            boneFollow.SkeletonRenderer = parentAnim;
            boneFollow.followSkeletonFlip = false;
            boneFollow.followBoneRotation = false;
            boneFollow.boneName = boneName;

            SpineUtil.PlayAction(Anim, idleName, true);
            transform.localScale = Vector3.one;
        }

        public void SetNum(int num)
        {
            // 0 leaves whatever digits the slots already show, which a pooled object may still
            // carry from an earlier value.
            if (num == 0)
            {
                return;
            }
            Spine.Slot num2Slot = Anim.Skeleton.FindSlot("num2");
            Spine.Slot num1Slot = Anim.Skeleton.FindSlot("num1");
            // 10 selects the num-alpha image. For 37, the two-digit branch puts NumTex[3] on slot
            // num1 and NumTex[7] on slot num2. For 5, the other branch puts NumTex[5] on num1 and
            // num-alpha on num2.
            int firstDigit = 10;
            int secondDigit = 10;

            string nums = num.ToString();
            if (nums.Length == 2)
            {
                firstDigit = num / 10;
                secondDigit = num % 10;
            }
            else
            {
                firstDigit = num % 10;
                secondDigit = 10;
            }
            Texture2D tex = NumTex[secondDigit];
            SpineUtil.CreateRegionAttackmentByTexture(num2Slot, tex);
            tex = NumTex[firstDigit];
            SpineUtil.CreateRegionAttackmentByTexture(num1Slot, tex);
        }

        public void Over()
        {
            boneFollow.SkeletonRenderer = null;
            boneFollow.enabled = false;
            if (BuyuManager.Inst.GoldPool != null)
            {
                BuyuManager.Inst.GoldPool.ReturnObjectToPool("GoldPool", this.gameObject);
            }
            else
            {
                GameObject.Destroy(this.gameObject);
            }
        }

        public void PlayHit()
        {
            boneFollow.SkeletonRenderer = null;
            boneFollow.enabled = false;
            SpineUtil.PlayAction(Anim, hitName, false);
            AppMain.Inst.SoundMgr.PlayEffectById(105);
        }

        /// <summary>
        /// Runs for every completed track on this skeleton. Only an animation whose name equals
        /// hitName releases the object.
        /// </summary>
        void hitOver(Spine.TrackEntry t)
        {
            if (t.animation.name == hitName)
            {
                if (BuyuManager.Inst.GoldPool != null)
                {
                    BuyuManager.Inst.GoldPool.ReturnObjectToPool("GoldPool", this.gameObject);
                }
                else
                {
                    GameObject.Destroy(this.gameObject);
                }
            }
        }
    }

}
