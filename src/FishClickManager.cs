/*
 * On each press of the primary mouse button or touch, casts a 2D ray at the world point under the
 * pointer and forwards a hit by tag: "FishBait" goes to FishBaitModel and "QteSmall" goes to
 * QteSmallModel. Presses are ignored until "Stage Camera" exists.
 */
using UnityEngine;

namespace Game
{
    public class FishClickManager : MonoBehaviour
    {

        Ray ray;
        Camera ca;
        public FishClickManager()
        {
        }

        void Update () {
            if(ca == null)
            {
                // Looks up the camera by name lazily, as it may not exist when this component
                // starts; until it does, taps are not tested.
                GameObject stageCamera = GameObject.Find("Stage Camera");
                if (stageCamera == null)
                {
                    return;
                }
                ca = stageCamera.GetComponent<Camera>();
            }
            if (Input.GetMouseButtonDown(0))
            {
                rayTest();
            }
        }

        void rayTest()
        {
            Ray ray = ca.ScreenPointToRay(Input.mousePosition);
            // The world point comes from Camera.main, not from the stage camera found above.
            UnityEngine.Vector3 touchPos = UnityEngine.Camera.main.ScreenToWorldPoint(Input.mousePosition);
            // A zero direction tests only the colliders that overlap the point itself.
            UnityEngine.RaycastHit2D hit = UnityEngine.Physics2D.Raycast(touchPos, UnityEngine.Vector2.zero);
            // The collider is null when nothing was hit, which fails this test.
            if (hit.collider)
            {
                if (hit.collider.gameObject.tag == "FishBait")
                {
                    hit.collider.gameObject.GetComponent<FishBaitModel>().OnHit();
                }
                else if (hit.collider.gameObject.tag == "QteSmall")
                {
                    // Searched from the parent upward, so a collider on a child object still
                    // reaches its model.
                    hit.collider.gameObject.GetComponentInParent<QteSmallModel>().OnHit();
                }

            }
        }
    }
}
