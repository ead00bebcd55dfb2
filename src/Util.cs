/*
 * Turns objects into byte arrays and back through BinaryFormatter, each call on its own
 * MemoryStream, and makes unique id strings from new GUIDs.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Game
{
    public class Util
    {
        /// <summary>
        /// Serializes a [Serializable] object, private fields included.
        /// </summary>
        public static byte[] ObjectToBytes(object obj)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new BinaryFormatter().Serialize(ms, obj);
                // ToArray copies the written bytes out before the using block disposes the stream.
                return ms.ToArray();
            }
        }

        public static object BytesToObject(byte[] buff)
        {
            using (MemoryStream ms = new MemoryStream(buff))
            {
                return new BinaryFormatter().Deserialize(ms);
            }
        }

        public static string GetUniqueId()
        {
            // The "N" format gives 32 hex digits without hyphens.
            return Guid.NewGuid().ToString("N");
        }
    }
}
