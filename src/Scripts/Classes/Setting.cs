using System;

namespace Solleren
{
    [Serializable]
    public class SettingClass
    {
        /// <summary>
        /// タグ.
        /// </summary>
        public string Tag;

        /// <summary>
        /// アプリ名.
        /// </summary>
        public string AppName;

        /// <summary>
        /// タイトルメッセージ.
        /// </summary>
        public string Title;

        /// <summary>
        /// デフォルトの可否情報.
        /// </summary>
        public bool DefaultEnable;
        
        /// <summary>
        /// アクセサーのON状態ゲッター.
        /// </summary>
        public bool IsON
        {
            // The value is stored in PlayerPrefs under Tag and defaults to DefaultEnable. Unlike
            // LoveAppListClass.IsFollow, false is written too, so a setting can be switched back
            // off.
            get { return PlayerPrefs.GetBool(Tag, DefaultEnable); }
            set
            {
                PlayerPrefs.SetBool(Tag, value);
                PlayerPrefs.Flush();
            }
        }
        
        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
