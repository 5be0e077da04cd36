/*
 * On Start, marks the memo app active, parses the memo JSON array into MemoList and starts the
 * canvas list coroutine on GameManager; ActiveMemo is not set here.
 */
using UnityEngine;
using Solleren;

namespace Solleren
{
    public class MemoAppSceneController : BaseSceneControllerBehaviour<MemoAppSceneController>
    {
        // Static Field
        public static bool IsSceneActive = false;
        public static MemoAppListClass[] MemoList;

        // Field
        public MemoAppListClass ActiveMemo;

        void Start ()
        {
            MemoAppSceneController.Instance.Init ();
        }

        void Update ()
        {
            
        }

        void Init()
        {
            IsSceneActive = true;

            string jsonData = LoadManager.Instance.OnGetJson (JsonType.MEMO_APP_LIST);
            MemoList = JsonHelper.getJsonArray<MemoAppListClass>(jsonData);

            GameManager.Instance.StartCoroutine (MemoAppCanvasController.Instance.OnInstListNode ());
        }
    }
}
