/*
 * Keeps the current user and its player in static fields, filled either by a fresh user or by
 * deserializing saved bytes; Player is always taken from User.Player.
 */
namespace Game
{
    public class GlobalData
    {
        public static UserInfo User;
        public static PlayerInfo Player;


        public static void CreateUser()
        {
            User = new UserInfo().CreateNewUser();
            Player = User.Player;

            AppMain.Inst.SaveMgr.SetInt("HasUser", 1);
        }

        public static void LoaderUser()
        {
            byte[] buff = AppMain.Inst.SaveMgr.LoadUser();
            // Empty save bytes mean no saved user, so a new one is made.
            if (buff.Length == 0)
            {
                CreateUser();
                return;
            }
            User = Util.BytesToObject(buff) as UserInfo;
            User.isNew = false;
            Player = User.Player;
        }
    }

}
