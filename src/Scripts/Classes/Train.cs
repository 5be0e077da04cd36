using System;

namespace Solleren
{
    /// <summary>
    /// 乗換案内.
    /// </summary>
    [Serializable]
    public class TrainClass
    {
        /// <summary>
        /// 検索の方法.
        /// </summary>
        public TrainSearchClass Search;

        /// <summary>
        /// 検索の結果.
        /// </summary>
        public TrainResultClass Result;

        /// <summary>
        /// 履歴.
        /// </summary>
        public TrainHistoryClass[] History;
    }

    /// <summary>
    /// 検索.
    /// </summary>
    [Serializable]
    public class TrainSearchClass
    {
        /// <summary>
        /// 出発.
        /// </summary>
        public string From;

        /// <summary>
        /// 到着.
        /// </summary>
        public string To;

        /// <summary>
        /// 処理イベント情報
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// 検索結果
    /// </summary>
    [Serializable]
    public class TrainResultClass
    {
        /// <summary>
        /// 日付.
        /// </summary>
        public string Date;

        /// <summary>
        /// 出発時刻.
        /// </summary>
        public string StartStationTime;

        /// <summary>
        /// 出発駅.
        /// </summary>
        public string StartStationName;

        /// <summary>
        /// 出発路線.
        /// </summary>
        public string StartLineName;

        /// <summary>
        /// 途中駅の時刻.
        /// </summary>
        public string ViaStationTime;

        /// <summary>
        /// 途中の駅.
        /// </summary>
        public string ViaStationName;

        /// <summary>
        /// 途中の路線.
        /// </summary>
        public string ViaLineName;

        /// <summary>
        /// 終了時刻.
        /// </summary>
        public string EndStationTime;

        /// <summary>
        /// 終点の駅。
        /// </summary>
        public string EndStationName;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }

    /// <summary>
    /// 履歴.
    /// </summary>
    [Serializable]
    public class TrainHistoryClass
    {
        /// <summary>
        /// 路線.
        /// </summary>
        public string Line;

        /// <summary>
        /// 日付.
        /// </summary>
        public string Date;

        /// <summary>
        /// 処理イベント情報.
        /// </summary>
        public InfoEventClass InfoEvent;
    }
}
