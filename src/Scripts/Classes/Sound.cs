using System;
using UnityEngine;

namespace Solleren
{
    /// <summary>
    /// サウンドの情報を記述されたクラス.
    /// </summary>
    [Serializable]
    public class SoundClass
    {
        /// <summary>
        /// ゲームで使うSoundクリップのリスト情報.
        /// </summary>
        public SoundClipClass[] SoundList;
    }

    /// <summary>
    /// サウンドクリップの情報が記載されたクラス.
    /// </summary>
    [Serializable]
    public class SoundClipClass
    {
        /// <summary>
        /// サウンドの名前.
        /// </summary>
        public string Name;

        /// <summary>
        /// サウンドのファイル名.
        /// </summary>
        public string SoundFileName;

        /// <summary>
        /// ロードしたサウンドのファイルクリップ.
        /// </summary>
        /// <value>The clip.</value>
        public AudioClip Clip { get; set; }

        /// <summary>
        /// 音量.
        /// </summary>
        public float Volume;

        /// <summary>
        /// 再生速度.
        /// </summary>
        public float Pitch;
        
        /// <summary>
        /// ループさせるか.
        /// </summary>
        public bool IsLoop;
    }
}
