using System;
using UnityEngine;

namespace Solleren {
    /// <summary>
    /// ゲーム内の現在時刻(UNIX 秒)を管理するクラス.
    /// </summary>
    public class TimeManager : BaseManagerBehaviour<TimeManager> {
        /// <summary>
        /// 時刻の準備ができたか.
        /// </summary>
        public static bool IsSetuped { get; private set; }

        /// <summary>
        /// 現在時刻(UNIX 秒).
        /// </summary>
        public static long CurrentTime { get; private set; }

        /// <summary>
        /// 準備した時の時刻(UNIX 秒).
        /// </summary>
        private static long s_SetupTime;

        /// <summary>
        /// 準備してからの経過秒数.
        /// </summary>
        private static float s_ElapsedSeconds;

        /// <summary>
        /// 端末の時計から時刻を準備する.
        /// </summary>
        private void Start() {
            s_SetupTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            s_ElapsedSeconds = 0f;
            CurrentTime = s_SetupTime;
            IsSetuped = true;
        }

        /// <summary>
        /// 経過時間で現在時刻を進める.
        /// </summary>
        private void Update() {
            if (!IsSetuped) {
                return;
            }

            s_ElapsedSeconds += Time.deltaTime;
            CurrentTime = s_SetupTime + (long)s_ElapsedSeconds;
        }

        /// <summary>
        /// UNIX 秒を端末の地域の日時に変換する.
        /// </summary>
        /// <returns>日時.</returns>
        /// <param name="unixTime">UNIX 秒.</param>
        public DateTime ConvertLongToDateTime(long unixTime) {
            return DateTimeOffset.FromUnixTimeSeconds(unixTime).LocalDateTime;
        }
    }
}
