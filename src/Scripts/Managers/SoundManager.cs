/*
 * Reads sound definitions from the sound JSON at Start, attaches each clip loaded by file name,
 * and stores them in a static dictionary keyed by SoundType. IsSetuped turns true once every entry
 * is added, which the boot scene waits for. OnPlay sends looping clips to the BGM source and the
 * rest to the SE source, so each source plays one clip at a time.
 */
using UnityEngine;

using Solleren;
using System.Collections.Generic;

namespace Solleren
{
    public class SoundManager : BaseManagerBehaviour<SoundManager> {
        // Inspector
        [SerializeField]
        [Header("BGM")]
        private AudioSource BGMAudioSource;
        [SerializeField]
        [Header("SE")]
        private AudioSource SEAudioSource;

        // Field
        public static bool IsSetuped = false;

        /// <summary>
        /// Static, so it outlives the instance; names that map to the same SoundType make Add
        /// throw.
        /// </summary>
        private static Dictionary<SoundType, SoundClipClass> m_SoundDic = new Dictionary<SoundType, SoundClipClass>();

        void Start ()
        {
            SoundManager.Instance.Init();
        }

        void Update ()
        {
        }

        void Init()
        {
            string jsonData = LoadManager.Instance.OnGetJson(JsonType.SOUND);
            SoundClass soundData = JsonUtility.FromJson<SoundClass>(jsonData);

            foreach (SoundClipClass soundClip in soundData.SoundList)
            {
                SoundType type = SoundManager.Instance.ConvertStrToSoundType(soundClip.Name);
                soundClip.Clip = LoadManager.Instance.OnGetAudioClip(soundClip.SoundFileName);
                m_SoundDic.Add(type, soundClip);
            }

            // Set last, so it stays false if loading throws part way.
            IsSetuped = true;
        }

        /// <summary>
        /// Only the three spellings of push map to PUSH; every other name yields NONE.
        /// </summary>
        SoundType ConvertStrToSoundType(string name)
        {
            SoundType type = SoundType.NONE;

            switch (name)
            {
                // PUSH
                case "push":
                case "Push":
                case "PUSH":
                    type = SoundType.PUSH;
                    break;
            }

            return type;
        }

        public void OnPlay(SoundType type)
        {
            // Throws KeyNotFoundException for a type that was never loaded.
            SoundClipClass nextSoundClips = m_SoundDic[type];

            if (nextSoundClips.IsLoop)
            {
                // Assigning the clip and calling Play replaces whatever this source was playing.
                SoundManager.Instance.BGMAudioSource.clip = nextSoundClips.Clip;
                SoundManager.Instance.BGMAudioSource.pitch = nextSoundClips.Pitch;
                SoundManager.Instance.BGMAudioSource.volume = nextSoundClips.Volume;
                SoundManager.Instance.BGMAudioSource.loop = nextSoundClips.IsLoop;
                SoundManager.Instance.BGMAudioSource.Play();
            }
            else
            {
                SoundManager.Instance.SEAudioSource.clip = nextSoundClips.Clip;
                SoundManager.Instance.SEAudioSource.pitch = nextSoundClips.Pitch;
                SoundManager.Instance.SEAudioSource.volume = nextSoundClips.Volume;
                SoundManager.Instance.SEAudioSource.loop = nextSoundClips.IsLoop;
                SoundManager.Instance.SEAudioSource.Play();
            }
        }
    }
}
