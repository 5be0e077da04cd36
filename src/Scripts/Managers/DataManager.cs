/*
 * Keeps small pieces of progress in PlayerPrefs: the episode number and one-way flags for
 * prologue, first run and app review. Two coroutines wipe every saved pref, wait frame by frame
 * until the wipe reports done, write the new episode and first-run values, then clear the
 * LoadManager caches and the story, info and dialog UIs before calling the caller's callback.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Solleren;

namespace Solleren {
    /// <summary>
    /// 
    /// 데이터 관리 클래스
    /// 
    /// </summary>
    public class DataManager : BaseManagerBehaviour<DataManager> {
        /// <summary>
        /// Cache of the saved episode, where 0 means not read yet, because a stored value is never
        /// below 1.
        /// </summary>
        private static int m_EpisodeCount;
        public static int EpisodeCount {
            get {
                if (0 == m_EpisodeCount) {
                    m_EpisodeCount = PlayerPrefs.GetInt("skec", 1);
                }

                return m_EpisodeCount;
            }
            
            set {
                // Values below 1 become 1, so setting 0 or -3 stores 1.
                var newValue = (1 > value) ? 1 : value;

                m_EpisodeCount = newValue;

                PlayerPrefs.SetInt("skec", newValue);
                PlayerPrefs.Flush();
            }
        }

        public static int DummyScore;
        
        public static bool IsPrologueEnded{
            get { return PlayerPrefs.GetBool("skipe", false); }
            set {
                // Only true is written, so once set, the flag returns to false only through
                // PlayerPrefs.DeleteAll.
                if (value) {
                    PlayerPrefs.SetBool("skipe", value);
                    PlayerPrefs.Flush();
                }
            }
        }

        public static bool IsFirstRun {
            get { return PlayerPrefs.GetBool("skifr", true); }
            set {
                // Only false is written, and a missing key reads as true.
                if (!value) {
                    PlayerPrefs.SetBool("skifr", value);
                    PlayerPrefs.Flush();
                }
            }
        }

        public static bool IsAppReviewEnded {
            get { return PlayerPrefs.GetBool("skiare", false); }

            set {
                if (value) {
                    PlayerPrefs.SetBool("skiare", value);
                    PlayerPrefs.Flush();
                }
            }
        }

        private void GameDataClear() {
            /* jsons && sprites */
            LoadManager.Instance.OnClear();

            /* UI Controllers */
            InfoUIController.Instance.OnClear();
            StoryMessageUIController.Instance.OnClear();
            DialogUIController.Instance.OnClear();
        }

        public IEnumerator OnDeleteGameData(System.Action action) {
            PlayerPrefs.DeleteAll();

            while (!PlayerPrefs.IsDeleted()) {
                yield return UtilityManager.OneFrame;
            }

            DataManager.EpisodeCount = 1;
            DataManager.IsFirstRun = false;

            yield return UtilityManager.OneFrame;

            // Clearing after the new episode is stored matters because LoadManager caches JSON by
            // type only, so the next request reloads that type's file for the new episode.
            DataManager.Instance.GameDataClear();

            yield return UtilityManager.OneFrame;

            if (null != action) {
                action();
            }
        }

        public IEnumerator OnNewGameData(System.Action action) {
            // Read before DeleteAll erases it, so an episode of 2 here is stored as 3 below.
            var preTmpEpisodeCount = DataManager.EpisodeCount;

            PlayerPrefs.DeleteAll();

            while (!PlayerPrefs.IsDeleted()) {
                yield return UtilityManager.OneFrame;
            }

            DataManager.EpisodeCount = preTmpEpisodeCount + 1;
            DataManager.IsFirstRun = false;

            yield return UtilityManager.OneFrame;

            DataManager.Instance.GameDataClear();

            yield return UtilityManager.OneFrame;

            if (null != action) {
                action();
            }

            // Sent after the callback with the new number, for example "Episode_3".
            ThirdPartyManager.Instance.OnFirebaseAnalyticsSendLogEvent("Episode_" + DataManager.EpisodeCount);
        }
    }
}
