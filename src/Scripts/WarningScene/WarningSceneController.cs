/*
 * Runs the warning scene. Start waits for the end of the first frame, then loads the warning
 * messages from JSON into the static array and resets the message index to 0. It then initializes
 * the warning canvas and raises the scene-load flag. Because the messages are loaded before
 * OnInit, the canvas init sees the fresh array and index.
 */
using System.Collections;
using UnityEngine;

namespace Solleren
{  
    /// <summary>
    /// 警告シーンを管理するスクリプト
    /// </summary>
    public class WarningSceneController : BaseSceneControllerBehaviour<WarningSceneController>
    {
        #region static関数

        /// <summary>
        /// 警告メッセージデータ
        /// </summary>
        public static WarningMessageClass[] WarningMessages;

        /// <summary>
        /// 現在のメッセージ番目
        /// </summary>
        public static int CurrentMessageNum;

        #endregion

        #region Unity関数

        private IEnumerator Start()
        {

            yield return new WaitForEndOfFrame();

            // 警告メッセージ初期化
            Instance.InitMessages();


            // 初期化
            Instance.OnInit();
        }

        #endregion

        #region メソッド

        /// <summary>
        /// 警告メッセージ初期化
        /// </summary>
        private void InitMessages()
        {
            string jsonStr = LoadManager.Instance.OnGetJson(JsonType.WARNING_MESSAGES);
            WarningMessages = JsonHelper.getJsonArray<WarningMessageClass>(jsonStr);
            // The index restarts at 0 every time the scene starts, whatever a previous visit left.
            CurrentMessageNum = 0;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void OnInit()
        {
            WarningCanvasController.Instance.OnInit();


            // Unlike the title scene, the load flag is raised here without any condition.
            SceneLoadManager.IsSceneLoaded = true;
        }
        #endregion
    }
}
