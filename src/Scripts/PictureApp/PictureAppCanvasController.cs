/*
 * Builds and animates a photo gallery screen. It has a grid of picture nodes cloned from a hidden
 * template, with an ad node cloned in after every third photo. Tapping a picture opens a detail
 * panel showing its date and sprite. InitAwake resizes the grid cells into two columns, and Start
 * then hides both templates. OnInstListNode fills the grid one node per frame, then plays the home
 * zoom-out and this screen's scale-in. The Play methods drive one shared Animation, whose clip
 * events call the Anim...Complete methods; the scale-out one marks the scene inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using Solleren;
using System.Collections;

public class PictureAppCanvasController : BaseCanvasControllerBehaviour<PictureAppCanvasController>
{
    private static Animation UIAnimation; //Awake時に獲得

    [SerializeField] private RectTransform ContentRT;

    [Header("List")]
    [SerializeField] private ScrollRect ListScrollRect;
    [SerializeField] private GridLayoutGroup ListNodeParentGrid;
    [SerializeField] private Transform ListBaseNodeTF;

    [Header("Detail")]
    [SerializeField] private Text DetailDateText;
    [SerializeField] private Image DetailThumbanil;

    [Header("Ad")]
    [SerializeField] private Transform NendAdBaseNodeTF;

    private static float BodyWidth;

    private int photoNodeCount;

    #region 標準メソッド
    protected override void Awake()
    {
        base.Awake();

        Instance.InitAwake();
    }

    void Start ()
    {
        Instance.InitStart();
    }
    #endregion

    private void InitAwake()
    {
        UIAnimation = GetComponent<Animation>();
        // Usable width is 1242 times the content's horizontal anchor span. Two cells plus padding
        // and one gap fill it, and the height keeps the inspector cell's aspect ratio. Example:
        // anchors 0 to 1, padding 40 and spacing 20 give w = (1242 - 40 - 20) / 2 = 591; a 300 by
        // 400 cell then gives h = 591 * 1.333, about 788. The ratio must be read before cellSize
        // is overwritten below.
        BodyWidth = 1242f * (ContentRT.anchorMax.x - ContentRT.anchorMin.x);
        float ratio = (ListNodeParentGrid.cellSize.y / ListNodeParentGrid.cellSize.x);
        float w = (BodyWidth - ListNodeParentGrid.padding.horizontal - ListNodeParentGrid.spacing.x) / 2;
        float h = w * ratio;
        // Content starts at zero scale, so it stays hidden until the scale-in clip runs.
        Instance.ContentRT.localScale = Vector3.zero;
        ListNodeParentGrid.cellSize = Vector2.right * w + Vector2.up * h;
    }

    private void InitStart()
    {
        // Both templates are hidden, so only their clones appear in the grid, and each clone is
        // switched on only after cloning.
        ListBaseNodeTF.gameObject.name = "BaseNode";
        ListBaseNodeTF.gameObject.SetActive(false);
        Instance.NendAdBaseNodeTF.gameObject.name = "BaseNode";
        Instance.NendAdBaseNodeTF.gameObject.SetActive(false);
    }

    IEnumerator InstListNode()
    {
        for (int i = 0; i < PictureAppSceneController.PictureList.Length; i++)
        {
            // An ad goes in before photos 4, 7, 10 and so on. photoNodeCount counts placed photos
            // and is only raised after each one. With 7 pictures, ads land before index 3 and
            // index 6, and none comes first.
            if (photoNodeCount != 0 && photoNodeCount % 3 == 0)
            {
                //広告ノード生成
                var adNode = Instantiate (Instance.NendAdBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
                adNode.transform.SetParent(Instance.ListScrollRect.content.transform, false);
                adNode.SetActive(true);
                yield return UtilityManager.OneFrame;
			}

			PictureAppListClass picture = PictureAppSceneController.PictureList[i];
            //ノードの生成
            var node = Instantiate (ListBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
            // picture and sprite are declared inside the loop, so each button's handler keeps its
            // own picture's data.
            var sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.PICTURE, "fileName", picture.FileName, "isUseCache", true);
            node.GetComponent<Image>().sprite = sprite;

            //ボタンイベントの登録
            var button = node.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(delegate {
                // Taps do nothing while an info popup is active; a CLICK-type info event is raised
                // before the detail slides in.
                if (InfoUIController.Instance.IsInfoActive)
                    return;
                if (picture.InfoEvent.ActionType == InfoActiveType.CLICK)
                    InfoUIController.Instance.OnAddInfo(picture.InfoEvent);

                Instance.DetailDateText.text = picture.Date;
                Instance.DetailThumbanil.sprite = sprite;
                Instance.AnimDetailSlideIn();
            });
            //情報ノード設定
            node.GetComponent<NodeUIController>().InfoEvent = picture.InfoEvent;

            //ノードの配置
            node.SetActive(true);
            node.transform.SetParent(Instance.ListScrollRect.content.transform, false);
            yield return UtilityManager.OneFrame;
            photoNodeCount++;
            
		}
    }

    public IEnumerator OnInstListNode()
    {
        // The counter is reset so ad placement counts from the first photo again.
        photoNodeCount = 0;
        yield return Instance.InstListNode();
        // Home zoom-out and this screen's scale-in start only after every node is placed. The
        // scroll is reset a frame later, so the list opens at its start position.
        HomeCanvasController.Instance.OnPlayAnimZoomOut();
        yield return UtilityManager.OneFrame;
        Instance.OnAnimScaleIn();
        yield return UtilityManager.OneFrame;
        Instance.ListScrollRect.StopMovement();
        Instance.ListScrollRect.content.anchoredPosition = Vector2.zero;
        CommonUIController.Instance.OnUISlideIn(new CommonUIType[]{CommonUIType.APP_CLOSE_BTN});
    }

    public void OnClickBackList()
    {
        // Going back is blocked while an info popup is active.
        if (InfoUIController.Instance.IsInfoActive)
            return;
        Instance.AnimDetailSlideOut();
    }

    public void OnAnimScaleIn()
    {
        UIAnimation.Play("PictureApp@ScaleIn");  
    }

    public void OnAnimScaleOut()
    {
        UIAnimation.Play("PictureApp@ScaleOut");  
    }

    private void AnimDetailSlideIn()
    {
        UIAnimation.Play("PictureApp@DetailSlideIn");  
    }

    private void AnimDetailSlideOut()
    {
        UIAnimation.Play("PictureApp@DetailSlideOut");  
    }

    #region アニメーション終了時にイベントで呼ばれる
    private void AnimScaleInComplete()
    {
        // Runs from the scale-in clip's event. The current game event's app entry raises its info
        // for both the CLICK and SHOW types.
        var app = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
        if (app.InfoEvent.ActionType == InfoActiveType.CLICK || app.InfoEvent.ActionType == InfoActiveType.SHOW)
            InfoUIController.Instance.OnAddInfo(app.InfoEvent);
    }

    private void AnimScaleOutComplete()
    {
        // Runs when the scale-out clip ends and marks the picture scene inactive.
        PictureAppSceneController.IsSceneActive = false;
    }

    /// <summary>
    /// Nothing follows either detail slide, so both handlers are empty.
    /// </summary>
    private void AnimDetailSlideInComplete()
    {
        
    }

    private void AnimDetailSlideOutComplete()
    {
        
    }
    #endregion
}
