using System;
using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// 汎用処理.
    /// </summary>
    public static class Utility
    {
        #region Platform

        /// <summary>
        /// Android で動いているか.
        /// </summary>
        public static bool IsAndroid
        {
            get { return Application.platform == RuntimePlatform.Android; }
        }

        /// <summary>
        /// エディタで動いているか.
        /// </summary>
        public static bool IsEditor
        {
            get
            {
                return Application.platform == RuntimePlatform.WindowsEditor
                       || Application.platform == RuntimePlatform.OSXEditor
                       || Application.platform == RuntimePlatform.LinuxEditor;
            }
        }

        #endregion

        #region Log

        /// <summary>
        /// デバッグモードの時だけログを出す.
        /// </summary>
        /// <param name="message">メッセージ.</param>
        public static void Log(string message)
        {
            if (UtilityManager.IsDebugMode)
            {
                Debug.Log(message);
            }
        }

        /// <summary>
        /// デバッグモードの時だけ書式付きのログを出す.
        /// </summary>
        /// <param name="format">書式.</param>
        /// <param name="args">引数.</param>
        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        #endregion

        #region Convert

        /// <summary>
        /// 色の名前("Red", "red", "RED" など)を ColorType に変換する.
        /// </summary>
        /// <returns>色の種類(不明な名前は BLACK).</returns>
        /// <param name="colorName">色の名前.</param>
        public static ColorType ToColorType(string colorName)
        {
            ColorType type;
            if (Enum.TryParse((colorName ?? string.Empty).Trim(), true, out type)
                && Enum.IsDefined(typeof(ColorType), type))
            {
                return type;
            }

            return ColorType.BLACK;
        }

        /// <summary>
        /// 曜日の表示文字列("Sunday" など).
        /// </summary>
        /// <returns>曜日の文字列.</returns>
        /// <param name="dayOfWeek">曜日.</param>
        public static string ToWeekString(DayOfWeek dayOfWeek)
        {
            return dayOfWeek.ToString();
        }

        /// <summary>
        /// 曜日の短い表示文字列("Sun" など).
        /// </summary>
        /// <returns>曜日の短い文字列.</returns>
        /// <param name="dayOfWeek">曜日.</param>
        public static string ToWeekSimpleString(DayOfWeek dayOfWeek)
        {
            return dayOfWeek.ToString().Substring(0, 3);
        }

        #endregion
    }
}
