/*
 * Holds the boot scene, polling once per frame, until both the time and sound managers report
 * setup done, then switches to the title event with no transition; full screen is turned off on
 * wake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using Solleren;

namespace Solleren
{
    public class BootSceneController : BaseSceneControllerBehaviour<BootSceneController>
    {
        protected override void Awake()
        {
            base.Awake();

            Screen.fullScreen = false;
        }

        IEnumerator Start ()
        {
            while (true)
            {
                if (!TimeManager.IsSetuped)
                {
                    yield return UtilityManager.OneFrame;
                    continue;
                }
                else if (!SoundManager.IsSetuped)
                {
                    yield return UtilityManager.OneFrame;
                    continue;
                }
                break;
            }

            GameManager.Instance.OnSwitchEvent(GameEvent.TITLE, SwitchAnimType.NONE);
        }

    }
}
