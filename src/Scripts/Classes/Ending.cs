using System;

namespace Solleren
{
    /// <summary>
    /// Both message arrays reuse MessageClass, so each line carries its own font size, colour,
    /// spacing and drawing speed instead of one shared setting.
    /// </summary>
    [Serializable]
    public class EndingClass
    {
        /// <summary>
        /// エンディングに表示する画像ファイル名.
        /// </summary>
        public string ImageFileName;

        /// <summary>
        /// エンディングのページタイトル.
        /// </summary>
        public string EndingTitle;

        /// <summary>
        /// 会社・部署.
        /// </summary>
        public string CompanyDepartment;

        /// <summary>
        /// エンディングメッセージ.
        /// </summary>
        public string EndingMessage;

        /// <summary>
        /// エンディング初期メッセージ配列.
        /// </summary>
        public MessageClass[] FirstMessageList;

        /// <summary>
        /// エンディングメッセージ配列.
        /// </summary>
        public MessageClass[] LastMessageList;
    }
}
