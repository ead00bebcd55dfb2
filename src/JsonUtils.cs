/*
 * Generic wrappers that turn objects into JSON text and back using Unity's JsonUtility.
 */
using UnityEngine;

namespace Game
{
    public class JsonUtils
    {

        public JsonUtils() {
        }

        public static T Decode<T>(string json) {
            return JsonUtility.FromJson<T>(json);
        }

        public static string Encode(object obj) {
            return JsonUtility.ToJson(obj);
        }
    }

}
