/*
 * A password-vault screen locked either by four color buttons or by a text field, depending on the
 * data's Type. OnInit fills the description, shows the matching lock controls with every color
 * button reset to black, zooms the home screen out, scales this screen in and slides in the close
 * button. A color press cycles that button's color and checks all four against the unlock list. A
 * text entry must equal one of the text passwords. Success builds a memo of every stored entry and
 * slides the detail panel in. Failure plays the failure clip on a higher layer, so it overlaps
 * rather than replaces the other clips.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//Reference Namespace:
using Solleren;

public class PasswordAppCanvasController : BaseCanvasControllerBehaviour<PasswordAppCanvasController>
{
	#region Value
	private static Animation UIAnimation;

    [SerializeField] private RectTransform ContentRT;

    [Header("Lock")]
    [SerializeField] private Text DescriptionText;
    [SerializeField] private Transform LockImageTF;

    [Header("ColorLock")]
    [SerializeField] private RectTransform ColorLockParent;
    [SerializeField] private Image[] ColorLockImages;

    [Header("TextLock")]
    [SerializeField] private RectTransform TextLockInputParent;

    [Header("Detail")]
    [SerializeField] private RectTransform DetailParentRT;
    [SerializeField] private Text DetailMemoText;

    /// <summary>
    /// Set to true after scale-in and set to false on each color press. Only
    /// AnimUnLockFailureComplete sets it back, so it stays false after a correct color entry.
    /// </summary>
    private static bool IsLockClickAble = false;
    /// <summary>
    /// Current color per button. Its indices match ColorLockImages and UnLockColorTypeList.
    /// </summary>
    private static ColorType[] m_ColorBtnsColorType;
    #endregion

    #region Functions
    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    protected override void Awake()
	{
		base.Awake();

		PasswordAppCanvasController.Instance.InitAwake();
    }

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	private void Start()
	{
        PasswordAppCanvasController.Instance.InitStart();
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void InitAwake() 
	{
		//Awake Init
        UIAnimation = GetComponent<Animation>();

        ContentRT.localScale = Vector3.zero;
        
        // Anchors (1,0) to (2,1) keep the detail panel one full width to the right, out of view,
        // until it slides in.
        DetailParentRT.anchorMin = Vector2.right;
        DetailParentRT.anchorMax = Vector2.right + Vector2.one;
    }

    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    private void InitStart()
    {
    }

    public void OnInit()
    {
        PasswordAppCanvasController.Instance.DescriptionText.text = PasswordAppSceneController.PasswordAppData.Description;

        switch (PasswordAppSceneController.PasswordAppData.Type)
        {
            case PasswordTypes.COLOR:
                ColorLockParent.gameObject.SetActive(true);
                TextLockInputParent.gameObject.SetActive(false);
                // Every OnInit starts all four buttons at BLACK, discarding any earlier attempt.
                m_ColorBtnsColorType = new ColorType[4];
                for(int i = 0; i < 4; i++)
                {
                    m_ColorBtnsColorType[i] = ColorType.BLACK;
                    ColorLockImages[i].color = m_ColorBtnsColorType[i].ToColor();
                }
                break;
            case PasswordTypes.TEXT:
                PasswordAppCanvasController.Instance.ColorLockParent.gameObject.SetActive(false);
                PasswordAppCanvasController.Instance.TextLockInputParent.gameObject.SetActive(true);
                break;
        }

        HomeCanvasController.Instance.OnPlayAnimZoomOut();
        PasswordAppCanvasController.Instance.OnAnimScaleIn();

        CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
    }

    private void InitDetailSlideIn()
    {
        string memoStr = string.Empty;
        foreach(PasswordDataClass appData in PasswordAppSceneController.PasswordAppData.PasswordList)
        {
            // An entry named "Mail" with memo "abc" adds "【Mail】\nabc\n\n". An empty list leaves
            // the memo empty.
            memoStr += "【" + appData.AppName + "】\n" + appData.Memo + "\n\n";
        }
        PasswordAppCanvasController.Instance.DetailMemoText.text = memoStr;
        // Play stops only clips on the same layer. Giving scale, detail and failure layers 0, 1
        // and 2 lets them run together.
        UIAnimation["PasswordApp@DetailSlideIn"].layer = 1;
        UIAnimation.Play("PasswordApp@DetailSlideIn");
    }

    public void OnClickColorBtn(int btnNumber)
    {
        if (InfoUIController.Instance.IsInfoActive)
            return;

        if (!IsLockClickAble)
            return;
        IsLockClickAble = false;
        // Advances to the next ColorType and wraps to 0 past the last name. With five names, value
        // 4 becomes 5 and then 0. The wrap assumes the values run from 0 to count − 1.
        int type = (int)m_ColorBtnsColorType[btnNumber];
        type++;

        if (Enum.GetNames(typeof(ColorType)).Length <= type)
            type = 0;

        m_ColorBtnsColorType[btnNumber] = (ColorType)Enum.ToObject(typeof(ColorType), type);
        ColorLockImages[btnNumber].color = m_ColorBtnsColorType[btnNumber].ToColor();

        bool isUnLock = true;
        // Every press either unlocks or plays the failure clip, so any press that leaves a
        // mismatch is answered with the shake.
        for(int i = 0;i< 4; i++)
        {
            if (PasswordAppSceneController.PasswordAppData.UnLockColorTypeList[i] != m_ColorBtnsColorType[i])
            {
                isUnLock = false;
                break;
            }
        }
        if (isUnLock)
        {
            PasswordAppCanvasController.Instance.InitDetailSlideIn();
        }
        else
        {
            UIAnimation["PasswordApp@UnLockFailure"].layer = 2;
            UIAnimation.PlayQueued("PasswordApp@UnLockFailure", QueueMode.PlayNow);
        }
    }

    public void OnInputFieldEndEdit(Text text)
    {
        // string.Equals is an exact, case-sensitive comparison, and the first match unlocks. A
        // failed entry clears the field, while empty input is only logged.
        if(text.text.Length > 0)
        {
            string inputStr = text.text;
            bool isUnLock = false;
            foreach (string unLockText in PasswordAppSceneController.PasswordAppData.TextPasswordList)
            {
                if(string.Equals(inputStr, unLockText))
                {
                    isUnLock = true;
                    InitDetailSlideIn();
                    break;
                }
            }
            if (!isUnLock)
            {
                UIAnimation["PasswordApp@UnLockFailure"].layer = 2;
                UIAnimation.PlayQueued("PasswordApp@UnLockFailure", QueueMode.PlayNow);
                text.text = string.Empty;
            }
        }
        else if (text.text.Length == 0)
        {
            Utility.Log("Main Input Empty:" + text.text);
        }
    }

    public void OnAnimScaleIn()
    {
        UIAnimation["PasswordApp@ScaleIn"].layer = 0;
        UIAnimation.Play("PasswordApp@ScaleIn");
    }

    public void OnAnimScaleOut()
    {
        UIAnimation["PasswordApp@ScaleOut"].layer = 0;
        UIAnimation.Play("PasswordApp@ScaleOut");
    }

    private void AnimScaleInComplete()
    {
        // Opens the color buttons only after the scale-in completes, then queues the app's CLICK
        // or SHOW info.
        IsLockClickAble = true;
        AppClass appData = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
        if (appData.InfoEvent.ActionType == InfoActiveType.CLICK || appData.InfoEvent.ActionType == InfoActiveType.SHOW)
        {
            InfoUIController.Instance.OnAddInfo(appData.InfoEvent);
        }
    }

    private void AnimScaleOutComplete()
    {
        PasswordAppSceneController.IsSceneActive = false;
    }

    private void AnimUnLockFailureComplete()
    {
        IsLockClickAble = true;
        // Resets the lock icon's rotation after the failure clip, ready for the next attempt.
        LockImageTF.localRotation = Quaternion.identity;
    }

    private void AnimDetailSlideInComplete()
    {
        // After the detail panel has slid in, queues the SHOW-type info of each stored entry in
        // list order.
        foreach (PasswordDataClass appData in PasswordAppSceneController.PasswordAppData.PasswordList)
        {
            if (appData.InfoEvent.ActionType == InfoActiveType.SHOW)
            {
                InfoUIController.Instance.OnAddInfo(appData.InfoEvent);
            }
        }
    }
    #endregion
}
