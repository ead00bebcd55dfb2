/*
 * Shows a fish's Spine model under BuyuManager's scene and destroys it on hit. SetFishData must
 * run before Start, because Start reads fishdata.model to swap the skeleton asset. Start then
 * fixes the position and plays sound 25.
 */
using UnityEngine;

namespace Game
{
    public class FishBaitModel : MonoBehaviour
    {
        private FishData fishdata;
        Spine.Unity.SkeletonAnimation anim;

        // Use this for initialization
        void Start()
        {
            this.transform.SetParent(BuyuManager.Inst.scene.transform);
            anim = this.gameObject.GetComponent<Spine.Unity.SkeletonAnimation>();
            AppMain.Inst.ModelMgr.ChangeSpineAsset(anim, fishdata.model, true);
            this.transform.position = new Vector3(-430f, -410f, -75f);
            AppMain.Inst.SoundMgr.PlayEffectById(25);
        }

        public void SetFishData(FishData data)
        {
            fishdata = data;
        }

        public void OnHit()
        {
            Destroy(this.gameObject);
        }
    }
}
