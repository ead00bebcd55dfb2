/*
 * Registers onRecv_1001 for event 1001 on the short-keyed GEventCenter when InitMsgHandler runs.
 * That handler's body is empty.
 */
using UnityEngine;
using http;

namespace Game
{
    public class TcpMsgHandler
    {
        private static GEventCallBack ep;

        public TcpMsgHandler()
        {
        }

        //接受消息
        public static void InitMsgHandler()
        {
            GEventCenter<short>.Inst.AddEventListener(1001, onRecv_1001);
        }

        public static void onRecv_1001(GEvent msg)
        {
        }
    }
}
