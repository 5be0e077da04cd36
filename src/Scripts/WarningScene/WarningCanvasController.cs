/*
 * Shows WarningSceneController's messages one per pass. OnInit displays the message at
 * CurrentMessageNum, advances the index and starts a timer. After five seconds NextEvent switches
 * to WARNING while messages remain, and to PROLOGUE after the last; the static index and timer
 * survive the reload.
 */
using UnityEngine;
using Solleren;
using UnityEngine.UI;

namespace Solleren
{
    public class WarningCanvasController : BaseCanvasControllerBehaviour<WarningCanvasController>
    {
        // Inspector
        [SerializeField]
        private Text WarningText;

        // Field
        static bool m_UpdateAble = false;
        static float m_DisplayShowDeltaTime = 0f;

        void Start()
        {
            // Height for a reference width of 1242: a 1080x1920 screen gives 1242 * 1920 / 1080 =
            // 2208.
            Config.SCREEN_CANVAS_SCALER_Y = 1242f * ((float)Screen.height / (float)Screen.width);
        }

        void Update()
        {
            if (m_UpdateAble)
            {
                m_DisplayShowDeltaTime += Time.deltaTime;
                if (m_DisplayShowDeltaTime > 5f)
                {
                    m_UpdateAble = false;
                    m_DisplayShowDeltaTime = 0f;
                    WarningCanvasController.Instance.NextEvent();
                }
            }
        }

        void NextEvent()
        {
            // With two messages, the first OnInit shows index 0 and sets it to 1, so 1 < 2 goes to
            // WARNING. The next shows index 1 and sets it to 2, and 2 < 2 fails, so it goes to
            // PROLOGUE.
            if (WarningSceneController.CurrentMessageNum < WarningSceneController.WarningMessages.Length)
            {
                GameManager.Instance.OnSwitchEvent(GameEvent.WARNING, SwitchAnimType.FADE_SLOWLY);
            }
            else
            {
                GameManager.Instance.OnSwitchEvent(GameEvent.PROLOGUE, SwitchAnimType.FADE_SLOWLY);
            }
        }

        public void OnInit()
        {
            WarningCanvasController.Instance.WarningText.text = WarningSceneController.WarningMessages[WarningSceneController.CurrentMessageNum].Message;
            WarningSceneController.CurrentMessageNum++;
            m_DisplayShowDeltaTime = 0;
            m_UpdateAble = true;
        }
    }
}
