/*
 * A four-digit keypad lock guards a list of bank accounts, and that list opens a second, detail
 * list. Each digit press colors the next lock dot and stores the digit. The fourth press blocks
 * input and compares the entry with AnsPsw. A match starts a coroutine that builds one row per
 * bank with its deposit total and a grand total, then slides the list in. A mismatch plays the
 * failure clip and clears the entry, and input reopens only in AnimUnLockFailureComplete. Clicking
 * a bank row fills the detail list with that bank's deposits. Entry state is static and so shared
 * across instances, and the digit, delete, back and row handlers return early while
 * InfoUIController reports an active info.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
//Reference Namespace:
using Solleren;

public class MoneyAppCanvasController : BaseCanvasControllerBehaviour<MoneyAppCanvasController>
{
	#region Value
	private static Animation UIAnimation;

    [SerializeField] private RectTransform ContentRT;

    [Header("Lock")]
    [SerializeField] private Image[] LockDotImages;
    [SerializeField] private Color UnLockColor;
    [SerializeField] private Color LockColor;

    [Header("List")]
    [SerializeField] private RectTransform ListParentRT;
    [SerializeField] private ScrollRect ListScrollRect;
    [SerializeField] private Transform ListBaseNodeTF;
    [Space(10f)]
    [SerializeField] private Text BankListPriceText;

    [Header("Detail")]
    [SerializeField] private RectTransform DetailParentRT;
    [SerializeField] private ScrollRect DetailScrollRect;
    [SerializeField] private Transform DetailBaseNodeTF;
    [SerializeField] private Text DetailTitleText;
    [Space(10f)]
    [SerializeField] private Text BankPriceText;

    /// <summary>
    /// Assigned outside this class. IsUnLockSuccess reads indices 0 to 3, so it must hold at least
    /// four digits.
    /// </summary>
    public static int[] AnsPsw;
    /// <summary>
    /// Digits entered so far. ClearLockDotsColor replaces it with a new four-slot array, so it must
    /// run before the first key press or the write in OnClickLockNumber fails on null.
    /// </summary>
    private static int[] m_InPsw = null;
    /// <summary>
    /// Index of the slot the next digit goes into, from 0 to 3. It stays at 3 after the fourth
    /// digit until ClearLockDotsColor sets it back to 0.
    /// </summary>
    private static int InPswNum = 0;
    /// <summary>
    /// Set to false once a full entry is being judged. AnimUnLockFailureComplete sets it back to
    /// true, while a correct entry leaves it false.
    /// </summary>
    private static bool IsLockClickAble = false;
	#endregion

	#region Functions
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected override void Awake() 
	{
		base.Awake();

		MoneyAppCanvasController.Instance.InitAwake();
    }

	/// <summary>
	/// Start is called on the frame when a script is enabled just before
	/// any of the Update methods is called the first time.
	/// </summary>
	private void Start()
    {
        MoneyAppCanvasController.Instance.InitStart();
    }

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    private void InitAwake() 
	{
		//Awake Init
        UIAnimation = GetComponent<Animation>();

        // Content starts at zero scale, so nothing shows until something scales it up.
        ContentRT.localScale = Vector3.zero;
        
        IsLockClickAble = true;

        // Anchors (1,0) to (2,1) place both panels exactly one parent width to the right, outside
        // the visible area, until they are moved.
        ListParentRT.anchorMin = Vector2.right;
        ListParentRT.anchorMax = Vector2.right + Vector2.one;
        DetailParentRT.anchorMin = Vector2.right;
        DetailParentRT.anchorMax = Vector2.right + Vector2.one;
    }
    
    /// <summary>
    /// Start is called on the frame when a script is enabled just before
    /// any of the Update methods is called the first time.
    /// </summary>
    private void InitStart()
    {
        //Start Init
        MoneyAppCanvasController.Instance.ClearLockDotsColor();

        // Each base node is a template that gets cloned per row, and it is hidden so the template
        // never shows as a row itself.
        ListBaseNodeTF.gameObject.name = "BaseNode";
        ListBaseNodeTF.gameObject.SetActive(false);
        DetailBaseNodeTF.gameObject.name = "BaseNode";
        DetailBaseNodeTF.gameObject.SetActive(false);
    }

    private void ClearLockDotsColor()
    {
        InPswNum = 0;
        m_InPsw = new int[4];
        foreach(Image dotImage in LockDotImages)
        {
            dotImage.color = MoneyAppCanvasController.Instance.LockColor;
        }
    }

    /// <summary>
    /// Stops at the first mismatch. For example, entry {1,2,3,4} against answer {1,2,3,5} returns
    /// false at i = 3.
    /// </summary>
    private bool IsUnLockSuccess()
    {
        for(int i = 0; i < 4; i++)
        {
            if (m_InPsw[i] != AnsPsw[i])
                return false;
        }
        return true;
    }

    /// <summary>
    /// Adds one row per frame. Each row's child 0 gets the bank name and child 1 gets its deposit
    /// total. The sum of all rows goes to BankListPriceText. A bank with no deposits shows "￥ 0".
    /// </summary>
    private IEnumerator InitBankList()
    {
        int allPrice = 0;
        for (int b = 0; b < MoneyAppSceneController.MoneyAppData.BankList.Length; b++)
        {
            MoneyAppBankClass bank = MoneyAppSceneController.MoneyAppData.BankList[b];
            GameObject node = Instantiate(ListBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
            node.transform.GetChild(0).GetComponent<Text>().text = bank.BankName;

            // Deposits of 1200 and 3500 give 4700, which the "#,0" format shows with digit
            // grouping and no decimals, as "￥ 4,700".
            int price = 0;
            foreach(MoneyAppDepositClass deposit in bank.DepositList)
            {
                price += deposit.Price;
            }
            node.transform.GetChild(1).GetComponent<Text>().text = string.Format("￥ {0:#,0}", price);

            Button btn = node.transform.GetComponent<Button>();
            btn.onClick.RemoveAllListeners();
            // The lambda captures the loop-local bank, so each row opens its own bank. It shows a
            // CLICK-type info first, then builds that bank's detail rows.
            btn.onClick.AddListener(delegate
            {
                if (InfoUIController.Instance.IsInfoActive)
                    return;

                if (bank.InfoEvent.ActionType == InfoActiveType.CLICK)
                {
                    InfoUIController.Instance.OnAddInfo(bank.InfoEvent);
                }

                DetailTitleText.text = bank.BankName;
                GameManager.Instance.StartCoroutine(MoneyAppCanvasController.Instance.InitBankDetail(bank));
            });
            node.GetComponent<NodeUIController>().InfoEvent = bank.InfoEvent;
            node.transform.SetParent(ListScrollRect.content.transform, false);
            node.SetActive(true);
            allPrice += price;
            yield return UtilityManager.OneFrame;
        }
        BankListPriceText.text = string.Format("￥ {0:#,0}", allPrice);

        // After the last row it waits a frame, then stops any scroll inertia and sets the content
        // back to anchored position zero before sliding the list in.
        yield return UtilityManager.OneFrame;
        ListScrollRect.StopMovement();
        ListScrollRect.content.anchoredPosition = Vector2.zero;

        MoneyAppCanvasController.Instance.AnimListSlideIn();
    }

    /// <summary>
    /// Unlike the bank list, this builds every deposit row in the same frame. Child 0 gets the
    /// date, child 1 the name and child 2 the price. The sum goes to BankPriceText.
    /// </summary>
    private IEnumerator InitBankDetail(MoneyAppBankClass bank)
    {
        int allPrice = 0;
        for (int i = 0; i < bank.DepositList.Length; i++)
        {
            MoneyAppDepositClass deposit = bank.DepositList[i];
            GameObject node = Instantiate(DetailBaseNodeTF.gameObject, Vector3.zero, Quaternion.identity);
            node.transform.GetChild(0).GetComponent<Text>().text = deposit.Date;
            node.transform.GetChild(1).GetComponent<Text>().text = deposit.Name;
            node.transform.GetChild(2).GetComponent<Text>().text = string.Format("￥ {0:#,0}", deposit.Price);

            node.GetComponent<NodeUIController>().InfoEvent = deposit.InfoEvent;
            node.transform.SetParent(DetailScrollRect.content.transform, false);
            node.SetActive(true);
            allPrice += deposit.Price;
        }

        BankPriceText.text = string.Format("￥ {0:#,0}", allPrice);

        yield return UtilityManager.OneFrame;
        DetailScrollRect.StopMovement();
        DetailScrollRect.content.anchoredPosition = Vector2.zero;

        MoneyAppCanvasController.Instance.AnimDetailSlideIn();
    }

    #region Call By Player
    /// <summary>
    /// Example: pressing 5, 0, 1, 9 colors dots 0 to 3. On the press made while InPswNum is 3,
    /// input is blocked and the four stored digits are checked.
    /// </summary>
    public void OnClickLockNumber(int num)
    {
        if (InfoUIController.Instance.IsInfoActive)
            return;

        if (!IsLockClickAble)
            return;

        LockDotImages[MoneyAppCanvasController.InPswNum].color = MoneyAppCanvasController.Instance.UnLockColor;
        m_InPsw[InPswNum] = num;

        // The fourth digit does not increment InPswNum. Only ClearLockDotsColor resets it.
        if (MoneyAppCanvasController.InPswNum == 3)
        {
            IsLockClickAble = false;
            if (IsUnLockSuccess())
            {
                GameManager.Instance.StartCoroutine(MoneyAppCanvasController.Instance.InitBankList());
            }
            else
            {
                // The entry and dots are cleared at once, but presses stay ignored until
                // AnimUnLockFailureComplete sets IsLockClickAble again.
                UIAnimation.Play("MoneyApp@UnLockFailure");
                MoneyAppCanvasController.Instance.ClearLockDotsColor();
            }
        }
        else
        {
            MoneyAppCanvasController.InPswNum++;
        }
    }

    public void OnClickLockDelete()
    {
        if (InfoUIController.Instance.IsInfoActive)
            return;

        // Steps back one slot and recolors that dot. For example, with InPswNum at 2 it becomes 1
        // and dot 1 turns LockColor. The old digit stays in m_InPsw until the next press
        // overwrites it.
        if (MoneyAppCanvasController.InPswNum > 0)
        {
            MoneyAppCanvasController.InPswNum--;
            LockDotImages[MoneyAppCanvasController.InPswNum].color = MoneyAppCanvasController.Instance.LockColor;
        }
    }

    public void OnClickBackList()
    {
        if (InfoUIController.Instance.IsInfoActive)
            return;

        // The detail rows are destroyed only in AnimDetailSlideOutComplete, after the slide
        // finishes.
        MoneyAppCanvasController.Instance.AnimDetailSlideOut();
    }

    public void OnAnimScaleIn()
    {
        UIAnimation.Play("MoneyApp@ScaleIn");
    }

    public void OnAnimScaleOut()
    {
        UIAnimation.Play("MoneyApp@ScaleOut");
    }
    #endregion

    #region Animation
    private void AnimListSlideIn()
    {
        UIAnimation.Play("MoneyApp@ListSlideIn");
    }

    private void AnimListSlideOut()
    {
        UIAnimation.Play("MoneyApp@ListSlideOut");
    }

    private void AnimDetailSlideIn()
    {
        UIAnimation.Play("MoneyApp@DetailSlideIn");
    }

    private void AnimDetailSlideOut()
    {
        UIAnimation.Play("MoneyApp@DetailSlideOut");
    }
    #endregion
    #region Animation Call
    private void AnimScaleInComplete()
    {
        // Looks up this app's entry by the current game event. Its info is queued when the type is
        // CLICK or SHOW.
        AppClass appData = HomeSceneController.AppHomeDataDic[GameManager.CurrentGameEvent];
        if (appData.InfoEvent.ActionType == InfoActiveType.CLICK || appData.InfoEvent.ActionType == InfoActiveType.SHOW)
        {
            InfoUIController.Instance.OnAddInfo(appData.InfoEvent);
        }
    }
    private void AnimScaleOutComplete()
    {
        MoneyAppSceneController.IsSceneActive = false;
    }
    private void AnimListSlideInComplete()
    {
    }
    private void AnimListSlideOutComplete()
    {

    }
    private void AnimDetailSlideInComplete()
    {

    }
    private void AnimDetailSlideOutComplete()
    {
        // Removes every detail row, so the next InitBankDetail starts from an empty list.
        UtilityManager.Instance.OnRemoveChildNode(DetailScrollRect.content.transform);
    }
    private void AnimUnLockFailureComplete()
    {
        IsLockClickAble = true;
    }
    #endregion
	#endregion
}
