/*
 * Sets up the prologue one frame apart. It waits a frame, loads the prologue JSON array, waits,
 * initialises the canvas, and waits again. It then registers the title-in animation for when the
 * switch-out animation ends and flags the scene loaded. The canvas is initialised only after
 * Prologues is filled.
 */
using UnityEngine;
using System.Collections;
using Solleren;

namespace Solleren
{
    public class PrologueSceneController : BaseSceneControllerBehaviour<PrologueSceneController>
    {
        public static PrologueClass[] Prologues;

        IEnumerator Start ()
        {
            yield return UtilityManager.OneFrame;

            PrologueSceneController.Instance.OnInit ();

            yield return UtilityManager.OneFrame;

            PrologueCanvasController.Instance.OnInit ();

            yield return UtilityManager.OneFrame;

            SceneLoadManager.Instance.OnSwitchOutAnimationEndedCallback (PrologueCanvasController.Instance.OnPlayAnimTitleIn);

            SceneLoadManager.IsSceneLoaded = true;

        }

        void OnInit()
        {
            string jsonData = LoadManager.Instance.OnGetJson (JsonType.PROLOGUES);
            PrologueSceneController.Prologues = JsonHelper.getJsonArray<PrologueClass>(jsonData);
        }
    }
}
