using UnityEngine;

namespace Game
{
    /// <summary>
    /// Settings go through PlayerPrefs; the user and the achievements are saved as bytes in files
    /// under Application.persistentDataPath.
    /// </summary>
    public class SaveManager
    {
        private const string SAVE_ACHIEVE = "save_achieve";

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        /// <summary>
        /// A key never set gives -1.
        /// </summary>
        public int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key, -1);
        }

        public void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public float GetFloat(string key)
        {
            return PlayerPrefs.GetFloat(key);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        /// <summary>
        /// The saved user's bytes; empty when there is no save.
        /// </summary>
        public byte[] LoadUser()
        {
            return FileUtils.LoadFile2Bytes(filePath(SaveConst.SAVE_PLAYER));
        }

        /// <summary>
        /// Written when the game closes or pauses. Nothing is written before a user exists.
        /// </summary>
        public void SaveUser()
        {
            if (GlobalData.User == null)
            {
                return;
            }
            saveFile(SaveConst.SAVE_PLAYER, GlobalData.User.SaveByte());
        }

        public byte[] LoadAchieve()
        {
            return FileUtils.LoadFile2Bytes(filePath(SAVE_ACHIEVE));
        }

        public void SaveAchieve()
        {
            saveFile(SAVE_ACHIEVE, AchieveMgr.Inst.achieveSave.SaveByte());
        }

        private string filePath(string name)
        {
            return Application.persistentDataPath + "/" + name;
        }

        private void saveFile(string name, byte[] buff)
        {
            FileUtils.CreateOrUpdateFile(Application.persistentDataPath, name, buff, buff.Length);
        }
    }
}
