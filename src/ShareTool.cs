using FairyGUI;

namespace Game
{
    /// <summary>
    /// Stand-in for the platform's share sheet: it keeps what it was asked to share, so a run or a
    /// test can read it.
    /// </summary>
    public class ShareTool
    {
        public GComponent LastShared;

        public void ShareByCom(GComponent com)
        {
            LastShared = com;
        }
    }
}
