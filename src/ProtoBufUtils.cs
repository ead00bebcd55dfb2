/*
 * Declares an empty class that has only a public constructor.
 */
using UnityEngine;


namespace Game
{
    public class ProtoBufUtils
    {

        public ProtoBufUtils() {
        }
    }
}
