/*
 * Loads assets from Resources for the rest of the game: prefabs, JSON text tables, HTML pages,
 * sprites and audio clips. Prefab, JSON, text and sprite lookups keep static caches shared by
 * every instance, and OnClear empties them all so later requests read Resources again. JSON and
 * sprite paths come from string tables indexed by the integer value of JsonType or SpriteType.
 * JSON outside a small common set is read from the folder of the current DataManager.EpisodeCount.
 * The two params overloads take key/value pairs instead of fixed parameters.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Solleren;

namespace Solleren {
    /// <summary>
    /// Collections 로드 매니저
    /// </summary>
    public class LoadManager : BaseManagerBehaviour<LoadManager> {
        /* Prefab 관련*/
        private static readonly string[] m_PrefabNames = { "" };
        /// <summary>
        /// Maps the full prefab path to the loaded prefab when caching is requested.
        /// </summary>
        private static Dictionary<string, GameObject> m_PrefabDic = new Dictionary<string, GameObject>();

        /* Text 관련*/
        private static readonly string[] m_JsonTexts = new string[] {

            /*------------------------------------Purchase----------------------------------*/
            "Purchases",

            /*--------------------------------------------Texts-----------------------*/
            "Texts",

            /*--------------------------------------------Title Messages-------------*/
            "TitleMessages",

            /*-------------------------------------Warning Messages------------------*/
            "WarningMessages",

            /*--------------------Prologues-------------*/
            "Prologues",

            /*--------------------Scenario-------------*/
            "MessageAppList",

            /*--------------------AP1_message list---------*/
            "MessageAppDetail",

            /*--------------------AP2_memo list---------*/
            "MemoAppList",

            /*--------------------AP3_tell send list---------*/
            "TellAppSendList",

            /*--------------------AP3_tell recieve list---------*/
            "TellAppRecieveList",

            /*--------------------AP4_picture list---------*/
            "PicureAppList",

            /*--------------------AP5_Gooles list---------*/
            "GooleAppList",

            /*--------------------AP6_LIEE list---------*/
            "LIEEAppList",

            /*--------------------AP7_Instoglam list---------*/
            "InstoglamApp",

            /*--------------------AP8_twitterTweet list---------*/
            "TwillerAppTweetList",

            /*--------------------AP8_twitterUser list---------*/
            "TwillerAppUserList",

            /*--------------------AP8_twitterDM list---------*/
            "TwillerAppDMList",

            /*--------------------AP9_diary list---------*/
            "DiaryAppList",

            /*--------------------Story Message list---------*/
            "StoryMessageList",

            /*--------------------Info Big list---------*/
            "InfoBigList",

            /*--------------------Info Small list---------*/
            "InfoSmallList",

            /*--------------------Calendar Event list---------*/
            "CalendarEventList",

            /*--------------------Home---------*/
            "Home",
            
            /*--------------------News---------*/
            "News",

            /*--------------------Setting---------*/
            "Setting",

            /*-------------------Ending----------*/
            "Ending",
            
            /*--------------------AP10_love---------*/
            "LoveAppList",
            
            /*--------------------AP11_train---------*/
            "TrainApp",
            
            /*--------------------AP12_money---------*/
            "MoneyApp",
            
            /*--------------------AP13_Divination---------*/
            "DivinationApp",
            
            /*--------------------Hint---------*/
            "HintList",
            
            /*--------------------Password---------*/
            "PasswordApp",

            /*--------------------SocialShare---------*/
            "SocialShare",

            /*--------------------LocalNotification---------*/
            "LocalNotification",

            /* Sound */
            "Sound",
        };

        /// <summary>
        /// Each cache is emptied and replaced, so the next request for any type or name loads from
        /// Resources again, for example episode JSON after the episode number changes.
        /// </summary>
        public void OnClear() {
            m_PrefabDic.Clear();
            m_PrefabDic = new Dictionary<string, GameObject>();

            m_TextDic.Clear();
            m_TextDic = new Dictionary<string, string>();

            m_SpriteTypeDic.Clear();
            m_SpriteTypeDic = new Dictionary<SpriteType, Sprite>();

            m_SpriteStrDic.Clear();
            m_SpriteStrDic = new Dictionary<string, Sprite>();

            m_JsonDic.Clear();
            m_JsonDic = new Dictionary<JsonType, string>();
        }

        /*  Prefab Load __________________________________________*/
        public GameObject OnGetPrefab(params object[] args) {
            // Reads args as alternating keys and values: "prefabType" (required, not NONE), an
            // optional "prefabName" appended to the base path, "isUseCache", and "size" as a
            // Vector3 scale. An odd count logs an error and leaves the table empty, which then
            // fails the prefabType check and returns null.
            PrefabType tmpPrefabType;
            string prefabName = string.Empty;
            bool isUseCache = false;

            Hashtable hash = new Hashtable(args.Length / 2);

            if (args.Length % 2 != 0) {
                Debug.LogError("Error: Hash requires an even number of arguments!");
            }
            else {
                for (int i = 0; i < (args.Length - 1); i += 2) {
                    hash.Add(args[i], args[i + 1]);
                }
            }

            if (hash.Contains("prefabType") &&
                hash["prefabType"] is PrefabType &&
                (PrefabType)hash["prefabType"] != PrefabType.NONE) {

                tmpPrefabType = (PrefabType)hash["prefabType"];
                // The base path comes from m_PrefabNames at the enum's integer value, so that
                // table needs an entry at that index.
                prefabName = m_PrefabNames[(int)tmpPrefabType];
            }
            else {
                Debug.LogError("PrefabType not Set !!");
                return null;
            }

            if (hash.Contains("prefabName") &&
                hash["prefabName"] is string) {

                prefabName += (string)hash["prefabName"];
            }

            if (hash.Contains("isUseCache") &&
                hash["isUseCache"] is bool) {

                isUseCache = (bool)hash["isUseCache"];
            }

            // With caching, the first load for a path is stored, including a null result, and
            // later calls return that same object.
            if (isUseCache) {
                if (!m_PrefabDic.ContainsKey(prefabName)) {
                    GameObject newPrefab = Resources.Load(prefabName) as GameObject;
                    m_PrefabDic.Add(prefabName, newPrefab);
                }

                GameObject retPrefab = m_PrefabDic[prefabName];

                if (hash.Contains("size") &&
                    hash["size"] is Vector3) {

                    // The scale is set on the returned prefab object itself, so with caching it
                    // stays on the shared entry for later callers.
                    retPrefab.transform.localScale = (Vector3)hash["size"];
                }

                return retPrefab;
            }
            else {
                GameObject retPrefab = Resources.Load(prefabName) as GameObject;

                if (hash.Contains("size") &&
                    hash["size"] is Vector3) {

                    retPrefab.transform.localScale = (Vector3)hash["size"];
                }

                return retPrefab;
            }
        }

        /*  Json Load __________________________________________*/
        private static Dictionary<JsonType, string> m_JsonDic = new Dictionary<JsonType, string>();
        public string OnGetJson(JsonType type) {

            // Cached by type alone, and the key carries no episode, so the first load stays until
            // OnClear.
            if (!m_JsonDic.ContainsKey(type)) {
                string jsonPath = string.Empty;
                string jsonTextName = string.Empty;

                if (JsonType.ENDING == type || JsonType.TEXTS == type
                    || JsonType.SOCIAL_SHARE == type
                    || JsonType.LOCAL_NOTIFICATION == type
                    || JsonType.SOUND == type) {
                    // m_JsonTexts is indexed by the JsonType integer value, so its order must
                    // match the enum. As an example, the "Texts" entry gives
                    // "Jsons/Japanese/Common/Texts", while "Prologues" in episode 2 gives
                    // "Jsons/Japanese/Episode2/Prologues_Episode2".
                    jsonTextName = "/Common/" + m_JsonTexts[(int)type];
                }
                else {
                    jsonTextName = "/Episode" + 
                                   DataManager.EpisodeCount + "/" + 
                                   m_JsonTexts[(int)type] + "_Episode" + 
                                   DataManager.EpisodeCount;
                }

                jsonPath = "Jsons" + 
                           "/Japanese" + 
                           jsonTextName;

                // If nothing exists at the path, Resources.Load yields null and reading text
                // throws.
                TextAsset newJson = Resources.Load(jsonPath) as TextAsset;

                m_JsonDic.Add(type, newJson.text);
            }
            
            return m_JsonDic[type];
        }

        /* Html Load */
        public string OnGetHtml(string htmlFileName) {
            string htmlPath = string.Empty;

            // Japanese and English use the language name as the folder, and every other system
            // language falls back to English; French, for example, reads "Htmls/English/" plus the
            // file name. Nothing is cached.
            switch (Application.systemLanguage) {
                case SystemLanguage.Japanese:
                    htmlPath = "Htmls/" + Application.systemLanguage + "/" + htmlFileName;
                    break;

                case SystemLanguage.English:
                    htmlPath = "Htmls/" + Application.systemLanguage + "/" + htmlFileName;
                    break;

                default:
                    htmlPath = "Htmls/English" + "/" + htmlFileName;
                    break;
            }
            
            TextAsset newHtml = Resources.Load(htmlPath) as TextAsset;

            return newHtml.text;
        }

        /*  Text Load __________________________________________*/
        private static Dictionary<string, string> m_TextDic = new Dictionary<string, string>();
        /// <summary>
        /// Looks up a word in the TEXTS table, where each line is key, tab, value, then fills {0},
        /// {1} and so on from args.
        /// </summary>
        public string OnText(string word, params string[] args) {
            string retValue = string.Empty;

            // A miss rebuilds the whole table from the JSON. Add throws on a duplicate key, a line
            // without a tab has no index 1 and throws, and a word still absent afterwards makes
            // the lookup below throw KeyNotFoundException.
            if (!m_TextDic.ContainsKey(word)) {
                m_TextDic = new Dictionary<string, string>();

                var tmpJsonTable = LoadManager.Instance.OnGetJson(JsonType.TEXTS);
                var arrJsonFileLines = tmpJsonTable.Split('\n');

                for (int i = 0; i < arrJsonFileLines.Length; i++) {
                    var arrJsonWord = arrJsonFileLines[i].Split('\t');

                    m_TextDic.Add(arrJsonWord[0], arrJsonWord[1]);
                }
            }

            retValue = m_TextDic[word];

            if (0 < args.Length) {
                for (int i = 0; i < args.Length; ++i) {
                    // For example, "Day {0} of {1}" with args "3" and "7" gives "Day 3 of 7".
                    retValue = retValue.Replace("{" + i + "}", args[i]);
                }
            }

            return retValue;
        }

        /*  Sprite Load __________________________________________*/
        private static readonly string[] m_SpriteNames = {
			"Textures/Fade_Dither_Single",
            "Textures/News_Prologue_Share/",
            "Textures/Instoglam/",
            "Textures/Picture/",
            "Textures/News_Prologue_Share/",
            "Textures/Users/",
            "Textures/Calendar/",
            "Textures/Ending/",
            "Textures/AppIcons/",
            "Textures/News_Prologue_Share/",
        };

        private static Dictionary<SpriteType, Sprite> m_SpriteTypeDic = new Dictionary<SpriteType, Sprite>();
        public Sprite[] OnGetSprite(SpriteType type) {
            // Loads every sprite under the type's path on each call, without using any cache.
            return Resources.LoadAll<Sprite>(m_SpriteNames[(int)type]);
        }
        
        /// <summary>
        /// Keyed by full path, so types sharing a folder, such as the three News_Prologue_Share
        /// entries, share the cached sprite for the same file.
        /// </summary>
        private static Dictionary<string, Sprite> m_SpriteStrDic = new Dictionary<string, Sprite>();
        /// <summary>
        /// Reads args as key/value pairs: "spriteType" (required), an optional "fileName" appended
        /// to the type's path, and "isUseCache". An odd count leaves the table empty and returns
        /// null.
        /// </summary>
        public Sprite OnGetSprite(params object[] args) {
            SpriteType spriteType;
            string spritePath = string.Empty;
            string dicKey = string.Empty;
            bool isFileNameUsed = false;
            bool isUseCache = false;

            Hashtable hash = new Hashtable(args.Length / 2);

            if (args.Length % 2 != 0) {
                Debug.LogError("Error: Hash requires an even number of arguments!");
            }
            else {
                for (int i = 0; i < (args.Length - 1); i += 2) {
                    hash.Add(args[i], args[i + 1]);
                }
            }

            if (hash.Contains("spriteType") &&
                hash["spriteType"] is SpriteType) {
                spriteType = (SpriteType)hash["spriteType"];
                // m_SpriteNames is indexed by the SpriteType integer value; entries ending in a
                // slash are folders for a file name, and the others name a whole sprite.
                spritePath += m_SpriteNames[(int)((SpriteType)hash["spriteType"])];
            }
            else {
                Debug.LogError("spriteType not Set !!");
                return null;
            }

            isFileNameUsed = hash.Contains("fileName") && (hash["fileName"] is string);
            if (isFileNameUsed) {
                dicKey = (string)hash["fileName"];
                spritePath += dicKey;
                // The cache key becomes the full path, so fileName "icon01" with
                // "Textures/AppIcons/" gives "Textures/AppIcons/icon01".
                dicKey = spritePath;
            }

            if (hash.Contains("isUseCache") &&
                hash["isUseCache"] is bool) {

                isUseCache = (bool)hash["isUseCache"];
            }

            if (isUseCache) {
                if (isFileNameUsed) {
                    if (!m_SpriteStrDic.ContainsKey(dicKey)) {
                        Sprite newSprite = Resources.Load<Sprite>(spritePath);
                        m_SpriteStrDic.Add(dicKey, newSprite);
                    }
                }
                else {
                    // Without a file name, the sprite at the type's path is cached per type, and a
                    // null load is cached as well.
                    if (!m_SpriteTypeDic.ContainsKey(spriteType)) {
                        Sprite newSprite = Resources.Load<Sprite>(spritePath);
                        m_SpriteTypeDic.Add(spriteType, newSprite);
                    }
                }

                if (isFileNameUsed) {
                    return m_SpriteStrDic[dicKey];
                }
                else {
                    return m_SpriteTypeDic[spriteType];
                }
            }
            else {
                return Resources.Load<Sprite>(spritePath);
            }

        }

        /// <summary>
        /// A null fileName fails the string test, so the call falls back to the type's own path and
        /// the per-type cache.
        /// </summary>
        public Sprite OnGetSprite(SpriteType spriteType, string fileName, bool isUseCache) {
            return OnGetSprite("spriteType", spriteType, "fileName", fileName, "isUseCache", isUseCache);
        }

        /*  AudioClip Load __________________________________________*/
        public AudioClip OnGetAudioClip(string fileName) {
            // Loads "Sounds/" plus the name on each call without caching, and a missing clip gives
            // null.
            string audioPath = "Sounds"
                                + "/" + fileName;

            return Resources.Load<AudioClip>(audioPath);
        }
    }
}
