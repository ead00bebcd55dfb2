/*
 * Component holding a duration, an elapsed time and a target position, with an empty Result
 * method.
 */
using UnityEngine;

namespace Game
{
    public class QteHitModel : MonoBehaviour
    {
        float time = 0.5f;
        float t = 0;
        Vector3 targetPos;

        void Result()
        {
        }
    }
}
