using System;

namespace Solleren
{
    /// <summary>
    /// 暗証番号情報.
    /// </summary>
    [Serializable]
    public class PasswordAppClass
    {
        /// <summary>
        /// 暗証番号の種類.
        /// </summary>
        public string PasswordType;

        /// <summary>
        /// 説明.
        /// </summary>
        public string Description;

        /// <summary>
        /// カラー暗証番号の解答.
        /// </summary>
        public string[] ColorPassword;

        /// <summary>
        /// 文字暗証番号の解答.
        /// </summary>
        public string[] TextPasswordList;

        /// <summary>
        /// すべてのパスワードリスト.
        /// </summary>
        public PasswordDataClass[] PasswordList;

        /// <summary>
        /// 現在のパスワードタイプの種類.
        /// </summary>
        public PasswordTypes Type;

        /// <summary>
        /// アンロックカラーのリスト.
        /// </summary>
        public ColorType[] UnLockColorTypeList;
    }

    /// <summary>
    /// 個々のアプリ暗証番号情報.
    /// </summary>
    [Serializable]
    public class PasswordDataClass
    {
        /// <summary>
        /// There is one entry per app in PasswordList. AppName is free text and is not checked
        /// against AppClass.AppName here, so a spelling difference would go unnoticed.
        /// </summary>
        public string AppName;
        public string Memo;
        public InfoEventClass InfoEvent;
    }
}
