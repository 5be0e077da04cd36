using System;

namespace Solleren
{
    /// <summary>
    /// ヒント情報.
    /// </summary>
    [Serializable]
    public class HintClass
    {
        /// <summary>
        /// 優先順位番号.
        /// </summary>
        public int PriorityNumber;

        /// <summary>
        /// 確認情報タグ.
        /// </summary>
        public string CheckInfoKey;

        /// <summary>
        /// ヒント内容.
        /// </summary>
        public string Description;
    }
}
