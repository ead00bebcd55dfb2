/*
 * Forwards Unity's per-frame Update to BuyuManager.Tick, which spawns the beats.
 */
using UnityEngine;

namespace Game
{
    public class BuyuTiker :MonoBehaviour
    {
        public BuyuTiker()
        {
        }

        void Update () {
            BuyuManager.Inst.Tick();
        }

    }
}
