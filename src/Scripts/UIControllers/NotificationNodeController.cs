/*
 * Drives one pushed notification node. OnInit fills the icon and message, sizes the node from the
 * message height a frame later, and plays the slide-in clip. After slide-in, the node can be
 * dragged through its ScrollRect and slides out by itself after 4 seconds. Dragging it far enough
 * up, or clicking it, removes it at once. Each removal lowers the shared active count and destroys
 * the node.
 */
using System.Collections;
using System.Collections.Generic;
using Solleren;
using UnityEngine;
using UnityEngine.UI;

public class NotificationNodeController : MonoBehaviour
{
    [SerializeField]
    private Animation UIAnimation;

    [Header("Body")]
    [SerializeField]
    private Image IconImage;
    [SerializeField]
    private Text LabelText;
    [SerializeField]
    private Text MessageText;

    [Header("Icons")]
    [SerializeField]
    private Sprite SmallInfoSprite;
    [SerializeField]
    private Sprite BigInfoSprite;

    /// <summary>
    /// Set in OnInit to 235 plus the message height. FlickOutUpdate compares positions against a
    /// quarter of it and one and a half times it.
    /// </summary>
    private float m_NodeHeight = 235.0f;
    private ScrollRect scrollRect;

    void Start()
    {
        scrollRect = transform.GetComponent<ScrollRect>();
        scrollRect.enabled = false;
    }

    void Update()
    {
        FlickOutUpdate();
    }

    // 可拉出 Node 效果
    private void FlickOutUpdate()
    {
        // Only offsets beyond ±5 are handled. Below zero snaps to zero; below a quarter of the
        // height moves down at 1000 units per second; higher moves up and removes the node past
        // 1.5 times the height. Example: a message 100 tall gives 335, so the limits are 83.75 and
        // 502.5.
        if (scrollRect.enabled)
        {
            // 限制範圍
            if (5.0f < scrollRect.content.anchoredPosition.y || scrollRect.content.anchoredPosition.y < -5.0f)
            {
                // 設為最遠
                if (scrollRect.content.anchoredPosition.y < 0.0f)
                {
                    scrollRect.content.anchoredPosition = Vector2.zero;
                }
                // 回原位
                else if (scrollRect.content.anchoredPosition.y < m_NodeHeight / 4)
                {
                    scrollRect.content.anchoredPosition += Vector2.down * Time.deltaTime * 1000.0f;
                }
                // 拉出鎖定 Node 被 Destory 的時間
                else
                {
                    scrollRect.content.anchoredPosition += Vector2.up * Time.deltaTime * 1000.0f;

                    if (m_NodeHeight * 3 / 2 < scrollRect.content.anchoredPosition.y)
                    {
                        scrollRect.enabled = false;
                        AnimNodeSlideOutCmp();
                    }
                }
            }
        }
    }

    // Node 的初始化
    public IEnumerator OnInit(string message, NotificationType type)
    {
        switch (type)
        {
            case NotificationType.SMALL_INFO:
                IconImage.sprite = SmallInfoSprite;
                break;

            case NotificationType.BIG_INFO:
                IconImage.sprite = BigInfoSprite;
                break;
        }
        
        LabelText.text = "New";
        MessageText.text = message;

        yield return UtilityManager.OneFrame;

        // The height is reset before adding, so a repeated OnInit does not stack heights. The wait
        // above lets the message RectTransform reflect the new text.
        m_NodeHeight = 235.0f;
        float addNodeHeight = MessageText.GetComponent<RectTransform>().sizeDelta.y;

        m_NodeHeight += addNodeHeight;

        RectTransform rt = scrollRect.content.GetChild(0).GetComponent<RectTransform>();
        rt.anchoredPosition = Vector2.up * m_NodeHeight;
        rt.sizeDelta = Vector2.up * m_NodeHeight;

        yield return UtilityManager.OneFrame;

        OnAnimSlideIn();
    }

    public void OnAnimSlideIn()
    {
        SoundManager.Instance.OnPlay(SoundType.PUSH);

        UIAnimation.Play("NotificationUI@NodeSlideIn");
    }

    public void OnAnimSlideOut()
    {
        // While the scroll is disabled, the node is removed directly instead of playing the clip.
        // This is the case before slide-in completes and after a flick-out.
        if (scrollRect.enabled)
        {
            UIAnimation.Play("NotificationUI@NodeSlideOut");
        }
        else
        {
            AnimNodeSlideOutCmp();
        }
    }

    private void AnimNodeSlideInCmp()
    {
        scrollRect.enabled = true;

        // OnAnimSlideOut is invoked by name after 4 seconds.
        Invoke("OnAnimSlideOut", 4.0f);
    }

    private void AnimNodeSlideOutCmp()
    {
        UIAnimation.Stop();

        NotificationUIController.NoticeActiveCount--;
        Destroy(gameObject);
    }

    // 點擊鎖定按鈕
    public void OnClickNotification()
    {
        // The node is removed before CommonUIController.OnClickInfo is called.
        AnimNodeSlideOutCmp();
        CommonUIController.Instance.OnClickInfo();
    }

}
