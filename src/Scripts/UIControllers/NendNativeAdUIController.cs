/*
 * Loads a native ad through the nend plugin, using the Android spot ID and API key of the chosen
 * account, and fills this object's images and texts from it. Start builds the client and asks for
 * an ad. The load callback starts SetUINativeAd on GameManager's coroutine host, which loads
 * images first and writes texts only if at least one image arrived. Pausing the app stops auto
 * reload, and resuming starts it again with the same callback. In the editor, loaded ads are
 * ignored.
 */
using System.Collections;
using System.Collections.Generic;
using NendUnityPlugin.AD.Native;
using Solleren;
using UnityEngine;
using UnityEngine.UI;

public class NendNativeAdUIController : MonoBehaviour
{
    private INativeAdClient m_AdClient;

    [Header("UI Setting")]
    [SerializeField]
    private bool IsSmallImageEnable;
    [SerializeField]
    private bool IsBigImageEnable;
    [SerializeField]
    private bool IsShortTextEnable;
    [SerializeField]
    private bool IsMiddleTextEnable;
    [SerializeField]
    private bool IsLongTextEnable;

    /// <summary>
    /// The most characters kept from PromotionName, ShortText and LongText before the PR marker is
    /// added.
    /// </summary>
    [SerializeField, Range(0, 30)]
    private int ShortTextLimit;
    [SerializeField, Range(0, 100)]
    private int MiddleTextLimit;
    [SerializeField, Range(0, 200)]
    private int LongTextLimit;

    [Header("UI")]
    [SerializeField]
    private Image m_SmallImage;
    [SerializeField]
    private Image m_BigImage;
    [SerializeField]
    private Text m_ShortText;
    [SerializeField]
    private Text m_MiddleText;
    [SerializeField]
    private Text m_LongText;
    [SerializeField]
    private Button[] m_UnlessButtons;

    [Header("Nend Setting")]
    [SerializeField]
    private NendUnityPlugin.Common.NendUtils.Account account;
    [SerializeField]
    private NendUnityPlugin.Common.NendUtils.Account testAccount;
    [SerializeField]
    private bool testMode;


    void Start()
    {
        // The test account is used only when testMode is set and the build is in debug mode;
        // otherwise testMode is forced off.
        if (!UtilityManager.IsDebugMode && testMode) testMode = false;
        if (testMode) account = testAccount;

        InitNativeAd();
        m_AdClient.LoadNativeAd((ad, code, message) => LoadedNativeAd(ad, code, message));
    }

    void Update()
    {

    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            m_AdClient.DisableAutoReload();
        }
        else
        {
            // The reload interval is passed as 60 * 1000 = 60000, and LoadedNativeAd handles each
            // reloaded ad.
            m_AdClient.EnableAutoReload(60 * 1000, LoadedNativeAd);
        }
    }

    void OnDestroy()
    {
        // The null-conditional is needed because m_AdClient is set only in Start, which may not
        // have run before the object is destroyed.
        m_AdClient?.DisableAutoReload();
    }

    private void InitNativeAd()
    {
        // Only the account's Android spot ID and API key are read.
        m_AdClient = NativeAdClientFactory.NewClient(account.android.spotID.ToString(), account.android.apiKey);
    }

    private void LoadedNativeAd(INativeAd ad, int code, string message)
    {
        if (Utility.IsEditor)
            return;

        GameManager.Instance.StartCoroutine(SetUINativeAd(ad, code, message));
    }

    private IEnumerator SetUINativeAd(INativeAd ad, int code, string message)
    {
        if (Utility.IsEditor)
            yield break;

        var isAdSeted = false;

        if (ad != null)
        {
            // The small image uses the logo, and falls back to the ad image when no logo texture
            // arrives. The big image always uses the ad image. isAdSeted becomes true as soon as
            // any texture loads.
            if (IsSmallImageEnable)
            {
                yield return ad.LoadLogoImage(logoTex =>
                {
                    if (logoTex != null)
                    {
                        Utility.Log("Small Logo Image");
                        isAdSeted = true;
                        m_SmallImage.sprite = Sprite.Create(logoTex, new Rect(0, 0, logoTex.width, logoTex.height), new Vector2(0.5f, 0.5f));
                    }
                });
            }

            if (IsSmallImageEnable && !isAdSeted)
            {
                yield return ad.LoadAdImage(adTex =>
                {
                    if (adTex != null)
                    {
                        Utility.Log("Small Ad Image");
                        isAdSeted = true;
                        m_SmallImage.sprite = Sprite.Create(adTex, new Rect(0, 0, adTex.width, adTex.height), new Vector2(0.5f, 0.5f));
                    }
                });
            }

            if (IsBigImageEnable)
            {
                yield return ad.LoadAdImage(adTex =>
                {
                    if (adTex != null)
                    {
                        Utility.Log("Big Ad Image");
                        isAdSeted = true;
                        m_BigImage.sprite = Sprite.Create(adTex, new Rect(0, 0, adTex.width, adTex.height), new Vector2(0.5f, 0.5f));
                    }
                });
            }

            // Once at least one image is shown, each listed button is turned off both as a
            // component and for interaction, and the ad is bound to this object through Activate.
            if (isAdSeted)
            {
                foreach(Button btn in m_UnlessButtons)
                {
                    btn.enabled = false;
                    btn.interactable = false;
                }

                // [PR] goes only on the first enabled text, in the order short, middle, long.
                // Example: a 40-character PromotionName with ShortTextLimit 30 becomes its first
                // 30 characters plus [PR], and the middle and long texts get no marker.
                var isPRAdded = false;

                if (IsShortTextEnable)
                {
                    var str = ad.PromotionName;
                    if (str.Length > ShortTextLimit)
                    {
                        str = str.Substring(0, ShortTextLimit);
                    }

                    m_ShortText.text = str + "[PR]";
                    isPRAdded = true;
                }

                if (IsMiddleTextEnable)
                {
                    var str = ad.ShortText;
                    if (str.Length > MiddleTextLimit)
                    {
                        str = str.Substring(0, MiddleTextLimit);
                    }

                    m_MiddleText.text = isPRAdded ? str : str + "[PR]";
                    isPRAdded = true;
                }

                if (IsLongTextEnable)
                {
                    var str = ad.LongText;
                    if (str.Length > LongTextLimit)
                    {
                        str = str.Substring(0, LongTextLimit);
                    }

                    m_LongText.text = isPRAdded ? str : str + "[PR]";
                }

                ad.Activate(gameObject, gameObject);

                ad.AdClicked += (sender, e) =>
                {
                    Utility.Log("Ad Clicked.");
                };
            }
            else
            {
                Utility.Log("Failed to load ad image.");
            }
        }
        else
        {
            Utility.LogFormat("Failed to load ad. code = {0}, message = {1}", code, message);
        }
    }
}
