/*
 * Initializes the title canvas on start and raises the scene-load flag only when the game came
 * here from another event; TitleMessages is a shared static array that this code never assigns.
 */
namespace Solleren
{
    /// <summary>
    /// タイトルシーンを管理するスクリプト
    /// </summary>
	public class TitleSceneController : BaseSceneControllerBehaviour<TitleSceneController>
    {
        #region static関数

        /// <summary>
        /// タイトルメッセージデータ
        /// </summary>
        public static TitleMessageClass[] TitleMessages;

        #endregion


        #region Unity関数

        private void Start()
        {
            TitleCanvasController.Instance.OnInit();

            // With NONE as the previous event, IsSceneLoaded is left as it was.
            if(GameManager.PreviousGameEvent != GameEvent.NONE) {
                SceneLoadManager.IsSceneLoaded = true;
            }
        }

        #endregion
    }
}
