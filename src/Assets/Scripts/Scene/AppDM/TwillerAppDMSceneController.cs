using UnityEngine;

namespace Solleren
{
    [System.Serializable]
    public class TwillerAppDMReplyAbsolutelyMessageClass
    {
        public string[] ReplyMessageList;
        public float ReplayDelayTime;
        public InfoEventClass InfoEvent;
    }

    [System.Serializable]
    public class WarningMessageClass
    {
        public string Message;
    }
}
