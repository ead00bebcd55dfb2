/*
 * Static helpers that write a byte array to a file on disk and read a whole file back into a byte
 * array. CreateOrUpdateFile also creates the target directory if it does not exist. Both writers
 * remove any existing file first, so the result holds only the new bytes.
 */
using UnityEngine;
using System.IO;

namespace Game
{
    public class FileUtils  {

        public FileUtils() {
        }

        public static void CreateOrUpdateFile(string path, string name, byte[] con, int len)
        {
            DirectoryInfo d = new DirectoryInfo(path);
            if (!d.Exists)
            {
                d.Create();
            }

            Stream s = null;
            // The file path is built by joining the directory and the name with "//".
            FileInfo f = new FileInfo(path + "//" + name);
            if (f.Exists)
            {
                File.Delete(path + "//" + name);
            }
            s = f.Create();
            // Only the first len bytes of con are written, so len must not exceed con.Length.
            s.Write(con, 0, len);
            s.Close();
            s.Dispose();
        }

        /// <summary>
        /// 数据存字节流
        /// </summary>
        public static void SaveBytes2File(byte[] buff, string savepath)
        {
            if (File.Exists(savepath))
            {
                File.Delete(savepath);
            }
            FileStream fs = new FileStream(savepath, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(buff, 0, buff.Length);
            bw.Close();
            fs.Close();
        }

        /// <summary>
        /// 文件转字节流
        /// </summary>
        public static byte[] LoadFile2Bytes(string path)
        {
            if (!File.Exists(path))
            {
                // A missing file gives an empty array rather than null, so callers cannot tell it
                // apart from an empty file.
                return new byte[0];
            }
            FileInfo info = new FileInfo(path);
            // The buffer is sized from the file length at this moment, then filled by a single
            // Read call.
            byte[] buff = new byte[info.Length];
            FileStream fs = info.OpenRead();
            fs.Read(buff, 0, System.Convert.ToInt32(fs.Length));
            fs.Close();
            return buff;
        }


    }
}
