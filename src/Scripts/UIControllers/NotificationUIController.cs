/*
 * Creates notification nodes from a hidden template and keeps a shared count of those still shown.
 * Each node lowers the count when it is destroyed.
 */
using Solleren;
using UnityEngine;

public class NotificationUIController : BaseUIControllerBehaviour<NotificationUIController>
{
    [SerializeField]
    private RectTransform BaseNodeRT;

    private static int m_NoticeActiveCount;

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

    }
    private void InitStart()
    {
        NoticeActiveCount = 0;

        BaseNodeRT.gameObject.SetActive(false);
    }

    public static int NoticeActiveCount
    {
        get { return m_NoticeActiveCount; }
        set
        {
            // Clamped, so extra decrements never take the count below zero.
            if (value < 0)
            {
                value = 0;
            }

            m_NoticeActiveCount = value;
        }
    }

    public bool IsNoticeNodeCountZero { get { return NoticeActiveCount == 0; } }

    public void OnPush(string message, NotificationType type)
    {
        NoticeActiveCount++;

        // Each push clones the template under this transform, keeping its local layout. The node's
        // OnInit then runs on GameManager's coroutine host.
        GameObject newNode = Instantiate(BaseNodeRT.gameObject, Vector3.zero, Quaternion.identity);
        newNode.transform.SetParent(transform, false);
        newNode.gameObject.SetActive(true);

        GameManager.Instance.StartCoroutine(newNode.GetComponent<NotificationNodeController>().OnInit(message, type));
    }
}
