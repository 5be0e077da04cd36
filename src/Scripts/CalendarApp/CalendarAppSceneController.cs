/*
 * Builds the calendar app's data. It parses the event list JSON into a dictionary keyed by an
 * integer date. It then derives five month starts around the in-game date read from
 * HomeSceneController.HomeData and passes them to the canvas's list coroutine. HomeData must
 * already be loaded, and Init marks the app scene active.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Solleren;

namespace Solleren
{
    public class CalendarAppSceneController : BaseSceneControllerBehaviour<CalendarAppSceneController>
    {
        // Static Field
        public static bool IsSceneActive = false;
        /// <summary>
        /// Keyed by Year*10000 + Month*100 + Day and rebuilt on each Init.
        /// </summary>
        public static Dictionary<int, CalendarEventClass> CalenderEventList;

        void Start ()
        {
            CalendarAppSceneController.Instance.Init ();
        }

        void Update ()
        {

        }

        void Init()
        {
            IsSceneActive = true;
            CalenderEventList = new Dictionary<int, CalendarEventClass>();

            string jsonData = LoadManager.Instance.OnGetJson (JsonType.CALENDER_EVENT_LIST);
            CalendarClass calendarData = JsonUtility.FromJson<CalendarClass>(jsonData);

            DateTime now = new DateTime (HomeSceneController.HomeData.Year, HomeSceneController.HomeData.Month, HomeSceneController.HomeData.Day);
            CalendarAppCanvasController.CurrentDateTime = now;

            // Both bounds snap to day 1. If the current month is 11, minMonth is month 9 and
            // maxMonth is month 2 of the next year. MonthDiff gives 2 + 12 - 9 = 5, so dates holds
            // months 9, 10, 11, 12 and 1.
            DateTime minMonth = now.AddMonths (-2);
            minMonth = new DateTime(minMonth.Year, minMonth.Month, 1);

            DateTime maxMonth = now.AddMonths (3);
            maxMonth = new DateTime(maxMonth.Year, maxMonth.Month, 1);

            int loopCount = CalendarAppSceneController.Instance.MonthDiff (minMonth, maxMonth);
            DateTime[] dates = new DateTime[loopCount];

            for (int i = 0; i < loopCount; i++)
            {
                dates [i] = minMonth.AddMonths (i);
            }


            foreach (CalendarEventClass eventData in calendarData.EvnetList)
            {
                // Month and Day take two digits each, so month 3 day 7 gives Year*10000 + 307; Add
                // throws if two events share a day.
                int dayKey = eventData.Year * 10000 + eventData.Month * 100 + eventData.Day;

                Utility.Log (dayKey.ToString ());
                CalenderEventList.Add (dayKey, eventData);
            }

            GameManager.Instance.StartCoroutine (CalendarAppCanvasController.Instance.OnInstMonthList (dates));

        }

        public int MonthDiff(DateTime dTime1, DateTime dTime2)
        {
            int iMonthDiff = 0;
            DateTime dt1 = DateTime.MinValue; //小さいほうの日付
            DateTime dt2 = DateTime.MaxValue; //大きいほうの日付
            if (dTime1 < dTime2)
            {
                dt1 = dTime1;
                dt2 = dTime2;
            }
            else
            {
                dt1 = dTime2;
                dt2 = dTime1;
            }
            // Ignores the day of the month; the arguments may come in either order, and the result
            // is never negative.
            iMonthDiff = dt2.Month + (dt2.Year - dt1.Year) * 12 - dt1.Month;
            return iMonthDiff;
        }

    }
}
