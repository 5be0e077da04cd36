using System;

namespace Solleren
{
    /// <summary>
    /// Root object for JsonUtility. Each notification stores only an hour and minute, with no date.
    /// </summary>
    [Serializable]
    public class LocalNotificationClass
    {
        /// <summary>
        /// 通知一覧.
        /// </summary>
        public NotificationClass[] NotificationList;
    }

    /// <summary>
    /// 通知情報.
    /// </summary>
    [Serializable]
    public class NotificationClass
    {
        /// <summary>
        /// 時.
        /// </summary>
        public int Hour;

        /// <summary>
        /// 分.
        /// </summary>
        public int Minute;

        /// <summary>
        /// 通知タイトル.
        /// </summary>
        public string Title;

        /// <summary>
        /// 通知メッセージ.
        /// </summary>
        public string Message;
    }
}
