/*
 * Serializable data for a messaging app. It pairs an integer Password array with contact entries.
 * Each entry holds a name, a talk list of messages flagged as own or other, and events to trigger.
 */
using System;

namespace Solleren
{
    /// <summary>
    /// Line応用.
    /// </summary>
    [Serializable]
    public class LIEEAppClass
    {
        public int[] Password;
        public UserListClass[] UserList;
    }

    [Serializable]
    public class UserListClass
    {
        public string Tag; //相手タグ
        public string PersonName; //名前
        public LIEEAppTalkClass[] TalkList; //トークリスト
        public InfoEventClass InfoEvent;
    }

    [Serializable]
    public class LIEEAppTalkClass
    {
        public bool IsOwn; //自分のメッセージか？true=自分、false＝相手
        public string Message; //メッセージ
        public InfoEventClass InfoEvent;
    }
}
