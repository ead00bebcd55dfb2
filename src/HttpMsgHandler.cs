/*
 * Registers onRecv_11001 for event 11001 on the short-keyed GEventCenter when InitMsgHandler runs.
 * The handler's body is empty.
 */
using UnityEngine;
using http;

namespace Game
{
    public class HttpMsgHandler
    {
        private static GEventCallBack eo;

        public HttpMsgHandler()
        {
        }

        //接受消息
        public static void InitMsgHandler()
        {
            GEventCenter<short>.Inst.AddEventListener(11001, onRecv_11001);
        }

        public static void onRecv_11001(GEvent msg)
        {
        }
    }
}
