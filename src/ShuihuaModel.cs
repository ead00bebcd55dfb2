/*
 * Particle effect that moves itself under BuyuManager's scene in Start. SetData adds a
 * BoneFollower to pin it to a named bone of a Spine skeleton. Update destroys the object once its
 * child ParticleSystem has stopped.
 */
using UnityEngine;

namespace Game
{
    public class ShuihuaModel : MonoBehaviour
    {
        ParticleSystem effect;
        string action;

        // Use this for initialization
        void Start()
        {
            this.transform.SetParent(BuyuManager.Inst.scene.transform);
            effect = this.GetComponentInChildren<ParticleSystem>();
        }


        public void SetData(Spine.Unity.SkeletonAnimation anim, string bonename)
        {
            Spine.Unity.BoneFollower bf = this.gameObject.AddComponent<Spine.Unity.BoneFollower>();
            bf.SkeletonRenderer = anim;
            bf.SetBone(bonename);
        }


        void Update()
        {
            if (effect.isStopped == true)
            {
                GameObject.Destroy(this.gameObject);
            }
        }
    }
}
