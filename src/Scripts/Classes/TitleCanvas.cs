/*
 * Serializable wrapper that holds a single title message string.
 */
using System;

namespace Solleren
{
    [Serializable]
    public class TitleMessageClass
    {
        /// <summary>
        /// タイトルメッセージ.
        /// </summary>
        public string Message;
    }
}
