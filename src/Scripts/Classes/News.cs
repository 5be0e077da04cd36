using System;

namespace Solleren
{
    /// <summary>
    /// EndMessage is a bare string, while each LastMessageList entry is a MessageClass with its own
    /// font, colour and drawing speed.
    /// </summary>
    [Serializable]
    public class NewsClass
    {
        /// <summary>
        /// スクープ画像ファイル名.
        /// </summary>
        public string ScoopImageFile;

        /// <summary>
        /// スクープタイトル.
        /// </summary>
        public string ScoopTitle;

        /// <summary>
        /// スクープ会社・部署.
        /// </summary>
        public string CompanyDepartment;

        /// <summary>
        /// スクープ内容.
        /// </summary>
        public string ScoopMessage;

        /// <summary>
        /// 最後のメッセージ.
        /// </summary>
        public string EndMessage;

        /// <summary>
        /// 終わりのメッセージのリスト.
        /// </summary>
        public MessageClass[] LastMessageList;
    }
}
