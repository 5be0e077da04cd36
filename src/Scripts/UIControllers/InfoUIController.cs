/*
 * Holds the episode's big and small info entries, loaded from two JSON lists into static
 * dictionaries by Key, and lists the entries the player owns (IsHave). OnAddInfo takes reported
 * entries and, after a delay, adds each one at once or plays its story first and adds it when the
 * story ends. Adding an entry marks it owned, builds its list node and pushes a notification. When
 * every small entry of a big entry is owned, the big entry is added two seconds later. The
 * game-clear key leaves its entry unowned and switches play to the news event.
 */
using System.Collections;
using System.Collections.Generic;
using Solleren;
using UnityEngine;
using UnityEngine.UI;

public class InfoUIController : BaseUIControllerBehaviour<InfoUIController>
{
    /// <summary>
    /// Static, so all instances share it; InitAwake sets it from this object's Animation, and it
    /// plays the slide-in and slide-out clips.
    /// </summary>
    private static Animation UIAnimation;
    /// <summary>
    /// Both dictionaries are filled by InitStart. Add throws on a duplicate Key, and the indexer
    /// lookups in OnAddInfo and AddPushAndUI throw on a key that is absent.
    /// </summary>
    public static Dictionary<string, InfoBigClass> InfoBigDic;
    public static Dictionary<string, InfoSmallClass> InfoSmallDic;

    [SerializeField]
    private RectTransform ContentRT;
    [SerializeField]
    private RectTransform ListNodeParentRT;
    [SerializeField]
    private Transform BaseInfoNodeTF;
    [SerializeField]
    private Sprite InfoBigSprite;
    [SerializeField]
    private Sprite InfoSmallSprite;

    [Header("Header")]
    [SerializeField]
    private Text HeaderTitleText;

    /// <summary>
    /// Set true when OnAddInfo accepts an entry and while a completed big entry waits its two
    /// seconds. Cleared by AddPushAndUI, or when the game-clear story ends.
    /// </summary>
    [HideInInspector]
    public bool IsInfoActive;
    /// <summary>
    /// Backing field for InfoCount: the number of list nodes built since the last reset. InstInfoUI
    /// also uses it to pick which child to reuse.
    /// </summary>
    private static int m_InfoCount;

    #region Unity function
    protected override void Awake()
    {
        base.Awake();

        Instance.InitAwake();
    }
    private void Start()
    {
        InitStart();
    }
    #endregion

    private void InitAwake()
    {
        UIAnimation = GetComponent<Animation>();

        // Anchors on x from 1 to 2 place the content one full parent width to the right of its
        // parent's area. It stays hidden until InitInstInfoNode shows it.
        ContentRT.anchorMin = Vector2.right;
        ContentRT.anchorMax = Vector2.one + Vector2.right;

        ContentRT.gameObject.SetActive(false);
    }
    private void InitStart()
    {
        InfoCount = 0;
        Instance.IsInfoActive = false;

        // ListNodeParentRT 下部物件隱藏用
        foreach (Transform childNode in ListNodeParentRT)
        {
            // Nodes are hidden, not destroyed, so InstInfoUI can reuse them by child index.
            if (childNode.gameObject.activeSelf)
            {
                childNode.gameObject.SetActive(false);
            }
        }
        // 資訊樣板
        Instance.BaseInfoNodeTF.gameObject.name = "BaseNode";
        Instance.BaseInfoNodeTF.gameObject.SetActive(false);

        // The dictionaries are rebuilt from the JSON text on each call. After OnClear, ownership
        // set at runtime is replaced by whatever the JSON holds.
        InfoBigDic = new Dictionary<string, InfoBigClass>();
        InfoSmallDic = new Dictionary<string, InfoSmallClass>();

        string DataJson = LoadManager.Instance.OnGetJson(JsonType.INFO_BIG_LIST);
        InfoBigClass[] infoArray = JsonHelper.getJsonArray<InfoBigClass>(DataJson);

        for (int i = 0; i < infoArray.Length; ++i)
        {
            InfoBigDic.Add(infoArray[i].Key, infoArray[i]);
        }

        string DataJson_small = LoadManager.Instance.OnGetJson(JsonType.INFO_SMALL_LIST);
        InfoSmallClass[] infoArray_s = JsonHelper.getJsonArray<InfoSmallClass>(DataJson_small);

        for (int i = 0; i < infoArray_s.Length; ++i)
        {
            InfoSmallDic.Add(infoArray_s[i].Key, infoArray_s[i]);
        }
    }

    public void OnClear()
    {
        // 清除
        Instance.InitStart();
    }

    public void OnInit()
    {
        // Turns the batch off and rebuilds the list on GameManager's coroutine host. AddPushAndUI
        // turns the batch back on when a big entry is added.
        CommonUIController.Instance.OnSetBatchEnable(false);
        GameManager.Instance.StartCoroutine(Instance.InitInstInfoNode());
    }

    /// <summary>
    /// Entries already owned are ignored. Otherwise the panel is marked busy, and after
    /// infoEvent.DelayTime the entry is either added or, when StoryTag is set, its story plays
    /// first. An InfoType other than SMALL or BIG does nothing.
    /// </summary>
    public void OnAddInfo(InfoEventClass infoEvent)
    {
        // 取得訊息 Info Small
        if (infoEvent.InfoType == InfoType.SMALL)
        {
            InfoSmallClass infoSmall = InfoSmallDic[infoEvent.InfoKey];

            if (infoSmall.IsHave)
                return;

            Instance.IsInfoActive = true;
            if (string.IsNullOrEmpty(infoSmall.StoryTag))
            {
                // AddPushAndUI checks ownership again, because the same entry can be reported
                // twice while the delay runs.
                UtilityManager.Instance.OnInvoke(() =>
                {
                    Instance.AddPushAndUI<InfoSmallClass>(infoSmall);
                }, infoEvent.DelayTime);
            }
            else
            {
                UtilityManager.Instance.OnInvoke(() =>
                {
                    Instance.PlayInfoStory<InfoSmallClass>(infoSmall);
                }, infoEvent.DelayTime);
            }

        }

        // 取得訊息 Info Big
        else if (infoEvent.InfoType == InfoType.BIG)
        {
            InfoBigClass infoBig = InfoBigDic[infoEvent.InfoKey];

            if (infoBig.IsHave)
                return;

            Instance.IsInfoActive = true;
            if (string.IsNullOrEmpty(infoBig.StoryTag))
            {
                UtilityManager.Instance.OnInvoke(() =>
                {
                    Instance.AddPushAndUI<InfoBigClass>(infoBig);
                }, infoEvent.DelayTime);
            }
            else
            {
                UtilityManager.Instance.OnInvoke(() =>
                {
                    Instance.PlayInfoStory<InfoBigClass>(infoBig);
                }, infoEvent.DelayTime);
            }
        }
    }

    // Play action story
    private void PlayInfoStory<T>(T info)
    {
        // In this file T is only ever InfoSmallClass or InfoBigClass; StoryTag and Key are read
        // from whichever one was passed.
        InfoBigClass bigInfo = null;
        InfoSmallClass smallInfo = null;

        string storyTag = string.Empty;
        string infoKey = string.Empty;
        if (info.GetType() == typeof(InfoSmallClass))
        {
            smallInfo = info as InfoSmallClass;
            storyTag = smallInfo.StoryTag;
            infoKey = smallInfo.Key;
        }
        else if (info.GetType() == typeof(InfoBigClass))
        {
            bigInfo = info as InfoBigClass;
            storyTag = bigInfo.StoryTag;
            infoKey = bigInfo.Key;
        }

        // StoryTag must be a key of StoryMessageDic. The callback set next runs on the story's
        // last action, which comes after the switch to STORY_TALK below.
        StoryMessageClass storyMessage = StoryMessageUIController.StoryMessageDic[storyTag];
        StoryMessageUIController.ActiveMessages = storyMessage.MessageList;
        StoryMessageUIController.OnLastAction = () =>
        {
            // Any entry except the game-clear one is added after its story, and play returns to
            // the event active before. The game-clear entry is never added, so it stays unowned;
            // the info buttons slide out and play fades to the news event.
            if (infoKey != HomeSceneController.HomeData.GameClearInfoKey)
            {
                Instance.AddPushAndUI<T>(info);
                GameManager.Instance.OnSwitchEvent(GameManager.PreviousGameEvent);
            }
            else
            {
                Instance.IsInfoActive = false;
                GameManager.Instance.OnDecreaseEventHistory();
                CommonUIController.Instance.OnUISlideOut(CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN);

                GameManager.Instance.OnSwitchEvent(GameEvent.NEWS, SwitchAnimType.FADE_SLOWLY);
            }
        };

        GameManager.Instance.OnSwitchEvent(GameEvent.STORY_TALK);
    }

    private IEnumerator InstInfoUI<T>(T info)
    {
        // The node gets the entry's icon, its No followed by 、 as number text, and its Message.
        // Any other type keeps the big icon and empty texts.
        Sprite iconSprite = Instance.InfoBigSprite;
        string numberStr = string.Empty;
        string description = string.Empty;

        if (info.GetType() == typeof(InfoBigClass))
        {
            InfoBigClass bigInfo = info as InfoBigClass;

            iconSprite = Instance.InfoBigSprite;
            numberStr = bigInfo.No + "、";
            description = bigInfo.Message;
        }
        else if (info.GetType() == typeof(InfoSmallClass))
        {
            InfoSmallClass smallInfo = info as InfoSmallClass;

            iconSprite = Instance.InfoSmallSprite;
            numberStr = smallInfo.No + "、";
            description = smallInfo.Message;
        }

        // Child InfoCount + 1 is reused when it exists, so child 0 never holds an entry; otherwise
        // the template is cloned. Example: InfoCount 2 with 5 children reuses child 3, while with
        // 3 children a clone is made and parented last.
        GameObject node = (InfoCount + 1 < ListNodeParentRT.childCount) ? ListNodeParentRT.GetChild(InfoCount + 1).gameObject : Instantiate(Instance.BaseInfoNodeTF.gameObject, Vector3.zero, Quaternion.identity);

        node.transform.GetChild(0).GetComponent<Image>().sprite = iconSprite;
        node.transform.GetChild(1).GetComponent<Text>().text = description;
        node.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = numberStr;
        node.SetActive(true);

        // worldPositionStays false keeps the node's local layout values under the list.
        node.transform.SetParent(ListNodeParentRT.transform, false);

        // wait frame
        yield return UtilityManager.OneFrame;

        // set height
        RectTransform descriptionTextRT = node.transform.GetChild(1).GetComponent<RectTransform>();

        Utility.Log("Node Size Delta.y:" + descriptionTextRT.gameObject.name + " - " + descriptionTextRT.sizeDelta.y + " anchorMax.X:" + descriptionTextRT.anchorMax.x);
        // The one-frame wait above lets the description's RectTransform take the size of the new
        // text. The node height is then 200 plus that size; for example, a description 150 tall
        // gives a minHeight of 350.
        node.GetComponent<LayoutElement>().minHeight = 200.0f + descriptionTextRT.sizeDelta.y;

        // Node Count
        InfoCount++;
    }

    /// <summary>
    /// For an entry already owned, returns at once. Otherwise marks it owned, starts building its
    /// list node and pushes a notification.
    /// </summary>
    private void AddPushAndUI<T>(T info)
    {
        // add push Info Small
        if (info.GetType() == typeof(InfoSmallClass))
        {
            InfoSmallClass infoSmall = info as InfoSmallClass;
            if (infoSmall.IsHave)
                return;

            infoSmall.IsHave = true;

            // Instatiate UI
            GameManager.Instance.StartCoroutine(Instance.InstInfoUI<InfoSmallClass>(infoSmall));
            // push notification
            NotificationUIController.Instance.OnPush(infoSmall.Message, NotificationType.SMALL_INFO);

            // check final one
            Instance.IsInfoActive = false;
            // A small entry linked to a big entry completes it when every key in that big entry's
            // InfoSmallKeyList is owned, including this entry, marked above. The big entry is then
            // added, or its story played, two seconds later, and IsInfoActive stays true until
            // then.
            if (!string.IsNullOrEmpty(infoSmall.InfoBigKey))
            {
                bool isEnough = true;
                InfoBigClass infoBig = InfoBigDic[infoSmall.InfoBigKey];
                foreach (string smallKey in infoBig.InfoSmallKeyList)
                {
                    if (InfoSmallDic[smallKey].IsHave)
                        continue;

                    isEnough = false;
                    break;
                }

                if (isEnough)
                {
                    Instance.IsInfoActive = true;
                    UtilityManager.Instance.OnInvoke(() =>
                    {
                        if (string.IsNullOrEmpty(infoBig.StoryTag))
                        {
                            Instance.AddPushAndUI<InfoBigClass>(infoBig);
                        }
                        else
                        {
                            Instance.PlayInfoStory<InfoBigClass>(infoBig);
                        }
                    }, 2.0f);

                    // If the completed big entry is the game-clear one, this small entry goes back
                    // to not owned, so a later report of it is not skipped.
                    if (string.Equals(infoBig.Key, HomeSceneController.HomeData.GameClearInfoKey))
                    {
                        infoSmall.IsHave = false;
                    }
                }
            }

            // no big info, game clear
            else if (string.Equals(infoSmall.Key, HomeSceneController.HomeData.GameClearInfoKey))
            {
                // A game-clear small entry with no big entry goes back to not owned. The info
                // buttons slide out and play fades to the news event.
                infoSmall.IsHave = false;

                CommonUIController.Instance.OnUISlideOut(CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN);
                GameManager.Instance.OnSwitchEvent(GameEvent.NEWS, SwitchAnimType.FADE_SLOWLY);
            }
        }

        // add push Info Big
        else if (info.GetType() == typeof(InfoBigClass))
        {
            InfoBigClass infoBig = info as InfoBigClass;
            if (infoBig.IsHave)
                return;

            infoBig.IsHave = true;

            // Instatiate UI
            GameManager.Instance.StartCoroutine(Instance.InstInfoUI<InfoBigClass>(infoBig));

            // Open Info Button
            CommonUIController.Instance.OnSetBatchEnable(true);

            // push notification
            NotificationUIController.Instance.OnPush(infoBig.Message, NotificationType.BIG_INFO);

            Instance.IsInfoActive = false;

            // clear next
            if (string.Equals(infoBig.Key, HomeSceneController.HomeData.GameClearInfoKey))
            {
                // Same game-clear handling as for small entries: the entry goes back to not owned
                // and play moves to the news event.
                infoBig.IsHave = false;

                CommonUIController.Instance.OnUISlideOut(CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN);
                GameManager.Instance.OnSwitchEvent(GameEvent.NEWS, SwitchAnimType.FADE_SLOWLY);
            }
        }
    }

    /// <summary>
    /// Shows the panel and resets the count so node reuse starts again at child 1. Builds a node
    /// for each owned big entry, then each owned small entry, waiting for each build to finish. The
    /// slide-in clip plays one frame later.
    /// </summary>
    private IEnumerator InitInstInfoNode()
    {
        ContentRT.gameObject.SetActive(true);

        // Title
        Instance.HeaderTitleText.text = HomeSceneController.HomeData.EpisodeTitle;
        m_InfoCount = 0;
        foreach (string infoBigKey in InfoBigDic.Keys)
        {
            InfoBigClass infoBig = InfoBigDic[infoBigKey];
            if (infoBig.IsHave)
            {
                yield return Instance.InstInfoUI<InfoBigClass>(infoBig);
            }
        }

        foreach (string infoSmallKey in InfoSmallDic.Keys)
        {
            InfoSmallClass infoSmall = InfoSmallDic[infoSmallKey];
            if (infoSmall.IsHave)
            {
                yield return Instance.InstInfoUI<InfoSmallClass>(infoSmall);
            }
        }
        yield return UtilityManager.OneFrame;

        UIAnimation.Play("InfoUI@ContentSlideIn");
    }
    /// <summary>
    /// An instance property over a static field, so the count is shared; InitStart and
    /// InitInstInfoNode reset it.
    /// </summary>
    public int InfoCount
    {
        get { return m_InfoCount; }
        set { m_InfoCount = value; }
    }

    public void OnClickInfoClose()
    {
        // Returns to the previous game event right away, without waiting for the clip to finish.
        UIAnimation.Play("InfoUI@ContentSlideOut");

        GameManager.Instance.OnSwitchEvent(GameManager.PreviousGameEvent);

        // nend ad使用:確認AD顯示
        ThirdPartyManager.Instance.OnShowAdNendBanner();
    }

    private void AnimContentSlideInCmp()
    {
    }
    /// <summary>
    /// Makes the close, hint and info buttons clickable again.
    /// </summary>
    private void AnimContentSlideOutCmp()
    {
        // switch action button
        CommonUIController.Instance.OnSwitchClickEnabled(true, CommonUIType.APP_CLOSE_BTN, CommonUIType.HINT_DIALOG_APP_BTN, CommonUIType.INFO_BTN);
    }
}
