/*
 * Describes event triggers and two kinds of collectable information records. InfoEventClass sorts
 * its InfoKey by prefix into big, small or none, and maps its Action text to an action type.
 * InfoBigClass and InfoSmallClass refer to each other through key fields. Whether each record has
 * been obtained is stored through PlayerPrefs under that record's own Key, and every write is
 * followed by Flush.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Solleren
{
    /// <summary>
    /// 処理イベント情報.
    /// </summary>
    [Serializable]
    public class InfoEventClass
    {
        /// <summary>
        /// IBとISを判別.
        /// </summary>
        /// <value>情報タイプ</value>
        public InfoType InfoType
        {
            get
            {
                // The prefix checks use ordinal comparison, so they are case-sensitive: "ib01"
                // falls through to NONE. InfoKey must not be null, because StartsWith is called on
                // it.
                if (InfoKey.StartsWith("IB", StringComparison.Ordinal))
                {
                    return InfoType.BIG;
                }
                
                if (InfoKey.StartsWith("IS", StringComparison.Ordinal))
                {
                    return InfoType.SMALL;
                }

                // Any other key, such as one starting with "ID", yields NONE.
                return InfoType.NONE;
            }
        }

        /// <summary>
        /// 発生させる情報Key.
        /// </summary>
        public string InfoKey;
        
        /// <summary>
        /// アクションメソッド.
        /// </summary>
        public string Action;

        /// <summary>
        /// 開始時間.
        /// </summary>
        public float DelayTime;

        /// <summary>
        /// アクションタイプ.
        /// </summary>
        /// <value>アクションタイプ</value>
        public InfoActiveType ActionType
        {
            get
            {
                // Only the exact spellings listed below are recognised. A mixed casing such as
                // "cLick", or a null Action, matches no case and leaves NONE. ClickLike accepts
                // four spellings, including "clickLike" and "clicklike".
                InfoActiveType type = InfoActiveType.NONE;
                switch (Action)
                {
                    case "Click":
                    case "click":
                    case "CLICK":
                        type = InfoActiveType.CLICK;
                        break;
                    case "ClickLike":
                    case "clickLike":
                    case "clicklike":
                    case "CLICKLIKE":
                        type = InfoActiveType.CLICK_LIKE;
                        break;
                    case "Post":
                    case "post":
                    case "POST":
                        type = InfoActiveType.POST;
                        break;
                    case "Show":
                    case "show":
                    case "SHOW":
                        type = InfoActiveType.SHOW;
                        break;
                    case "Good":
                    case "good":
                    case "GOOD":
                        type = InfoActiveType.GOOD;
                        break;
                    case "Match":
                    case "match":
                    case "MATCH":
                        type = InfoActiveType.MATCH;
                        break;
                }

                return type;
            }
        }
    }

    /// <summary>
    /// 大きい情報.
    /// </summary>
    [Serializable]
    public class InfoBigClass
    {
        /// <summary>
        /// 番号.
        /// </summary>
        public int No;
        
        /// <summary>
        /// 情報Key.
        /// </summary>
        public string Key;

        /// <summary>
        /// メッセージ内容.
        /// </summary>
        public string Message;

        /// <summary>
        /// 情報小さいKeyリスト.
        /// </summary>
        public string[] InfoSmallKeyList;

        /// <summary>
        /// ストーリータグ.
        /// </summary>
        public string StoryTag;

        /// <summary>
        /// 獲得済みかどうか.
        /// </summary>
        public bool IsHave
        {
            // When nothing has been stored under Key, the flag reads as false. Records with the
            // same Key string share one flag.
            get { return PlayerPrefs.GetBool(Key, false); }

            set
            {
                // Setting false also writes, so the obtained state can be cleared as well as set.
                PlayerPrefs.SetBool(Key, value);
                PlayerPrefs.Flush();
            }
        }
    }

    /// <summary>
    /// 小さい情報タイプ.
    /// </summary>
    [Serializable]
    public class InfoSmallClass
    {
        /// <summary>
        /// 番号.
        /// </summary>
        public int No;

        /// <summary>
        /// 情報Key.
        /// </summary>
        public string Key;

        /// <summary>
        /// アプリ.
        /// </summary>
        public string App;
        
        /// <summary>
        /// メッセージ内容.
        /// </summary>
        public string Message;

        /// <summary>
        /// 大きい情報Key.
        /// </summary>
        public string InfoBigKey;

        /// <summary>
        /// ストーリータグ.
        /// </summary>
        public string StoryTag;

        /// <summary>
        /// 獲得済みかどうか.
        /// </summary>
        public bool IsHave
        {
            // Uses the same storage scheme as InfoBigClass.IsHave. A big record and a small record
            // with equal Key strings would read and write one shared flag.
            get { return PlayerPrefs.GetBool(Key, false); }

            set
            {
                PlayerPrefs.SetBool(Key, value);
                PlayerPrefs.Flush();
            }
        }
    }
}
