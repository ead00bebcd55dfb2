/*
 * The save root for one user: uuid, player, channel and the isNew flag. CreateNewUser returns a
 * separate new instance with a "User"-prefixed unique id and a new player, and leaves the instance
 * it is called on unchanged. SaveByte turns this whole object into bytes through
 * Util.ObjectToBytes.
 */
using UnityEngine;
using System;

namespace Game
{
    [System.Serializable]
    public class UserInfo
    {
        private int archive; //存档时间
        private PlayerInfo player;
        private string uuid = string.Empty;
        private string channel = "debug";	//渠道
        public bool isNew = true;

        public UserInfo() { }

        public UserInfo CreateNewUser()
        {
            UserInfo user = new UserInfo();
            user.uuid = "User" + Util.GetUniqueId();
            user.player = new PlayerInfo().CreateNewPlayer();

            return user;
        }

        public PlayerInfo Player
        {
            get
            {
                return player;
            }
        }
        public byte[] SaveByte()
        {
            return Util.ObjectToBytes(this);
        }

    }
}
