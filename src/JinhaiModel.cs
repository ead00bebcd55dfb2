using UnityEngine;

namespace Game
{
    /// <summary>
    /// Carries no behavior. Awake is empty, so the component only marks its GameObject.
    /// </summary>
    public class JinhaiModel : MonoBehaviour
    {
        // Use this for initialization
        void Awake()
        {

        }
    }
}
