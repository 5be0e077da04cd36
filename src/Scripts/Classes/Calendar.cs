/*
 * Serializable container holding the array of calendar event entries.
 */
using System;

namespace Solleren
{
    [Serializable]
    public class CalendarClass
    {
        /// <summary>
        /// 予定リスト.
        /// </summary>
        public CalendarEventClass[] EvnetList;
    }
}
