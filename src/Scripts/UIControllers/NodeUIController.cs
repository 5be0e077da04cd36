/*
 * Reports this object's info event to InfoUIController once, when the object enters the upper part
 * of the main camera's view while its game event is current.
 */
using UnityEngine;
using Solleren;

public class NodeUIController : MonoBehaviour
{
    [SerializeField]
    private GameEvent GameEvent;

    private bool IsRenderEnable
    {
        get;
        set;
    }
    private float delayTime;

    private void Update()
    {
        ViewportUpdate();
        CheckDelayUpdate();
    }

    private void ViewportUpdate()
    {
        // 在攝影機範圍外進入範圍內時執行
        if (IsRenderEnable && 2f < delayTime)
        {
            // Checks start only after 2 seconds. A viewport y from 0.59 to 1.5 counts as in view,
            // and the first frame in view stops further checks even if the event does not match.
            Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);

            if (0.59f <= screenPos.y && screenPos.y <= 1.5f)
            {
                IsRenderEnable = false;

                if (InfoEvent.ActionType == InfoActiveType.SHOW && GameManager.CurrentGameEvent == GameEvent)
                {
                    InfoUIController.Instance.OnAddInfo(InfoEvent);
                }
            }
        }
    }
    private void CheckDelayUpdate()
    {
        delayTime += Time.deltaTime;
    }

    private InfoEventClass m_InfoEvent;
    /// <summary>
    /// 開啟 InfoEvent 區域後開啟 Update 監聽
    /// </summary>
    public InfoEventClass InfoEvent
    {
        get { return m_InfoEvent; }
        set
        {
            m_InfoEvent = value;
            // Each new event restarts the wait. The component is enabled only for SHOW events, so
            // Update runs only for those.
            delayTime = 0.0f;

            // 初次直接開啟
            IsRenderEnable = value.ActionType == InfoActiveType.SHOW;
            transform.GetComponent<NodeUIController>().enabled = IsRenderEnable;
        }
    }
}
