/*
 * Builds the title screen: it fades in the title images, then the New and Load buttons and the
 * logo, by playing four intro clips from one Animation component. OnInit must run first; it resets
 * the shared static skip flag, gives each intro clip its own layer, and hides the UI before the
 * title clip starts. On a later run, one click during the intro jumps every clip to its final
 * frame. The click handlers only act while the game event is TITLE, and they pass control to
 * GameManager with the next event.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Solleren
{
    public class TitleCanvasController : BaseCanvasControllerBehaviour<TitleCanvasController>
    {
        [SerializeField]
        private Animation UIAnimation;

        [Header("Title")]
        [SerializeField]
        private Image[] TitleImages;

        [Header("Button")]
        [SerializeField]
        private RectTransform NewButtonRT;
        [SerializeField]
        private Button NewButton;
        [SerializeField]
        private Button LoadButton;

        [Header("Logo")]
        [SerializeField]
        private Image LogoImage;

        /// <summary>
        /// Static, so it is shared by every instance. Once true, a click no longer skips the intro,
        /// and AnimButtonsIn and AnimLogoIn stop starting their clips.
        /// </summary>
        static bool m_IsSkipTouched;

        private void Update()
        {
            // Skipping is allowed only after the first run, and only once per intro.
            if (!m_IsSkipTouched && !DataManager.IsFirstRun && Input.GetMouseButtonDown(0))
            {
                m_IsSkipTouched = true;

                // Stopping and then replaying each clip restarts it even if it was already
                // running. Setting each clip's time to its length then shows its last frame at
                // once.
                Instance.UIAnimation.Stop("Title@TitleIn");
                Instance.UIAnimation.Stop("Title@NewButtonIn");
                Instance.UIAnimation.Stop("Title@LoadButtonIn");
                Instance.UIAnimation.Stop("Title@LogoIn");

                Instance.UIAnimation.Play("Title@TitleIn");
                Instance.ButtonsIn();
                Instance.LogoIn();

                Instance.UIAnimation["Title@TitleIn"].time = Instance.UIAnimation["Title@TitleIn"].length;
                Instance.UIAnimation["Title@NewButtonIn"].time = Instance.UIAnimation["Title@NewButtonIn"].length;
                Instance.UIAnimation["Title@LoadButtonIn"].time = Instance.UIAnimation["Title@LoadButtonIn"].length;
                Instance.UIAnimation["Title@LogoIn"].time = Instance.UIAnimation["Title@LogoIn"].length;
            }
        }

        #region Child Function
        /// <summary>
        /// AnimInit runs before UIInit so the layers are set before UIInit plays the title clip.
        /// </summary>
        public void OnInit()
        {
            m_IsSkipTouched = false;
            Instance.AnimInit();
            Instance.UIInit();
        }

        private void UIInit()
        {
            // White with zero alpha, so every image is fully transparent until its clip fades it
            // in.
            Color alphaColor = new Color(1f, 1f, 1f, 0f);

            for (int i = 0; i < Instance.TitleImages.Length; i++)
            {
                Instance.TitleImages[i].color = alphaColor;
            }

            // On a first run only the New button is shown. Its horizontal anchors become 0.31 to
            // 0.69, which centres it at 38% of the parent's width, while its vertical anchors stay
            // as they were.
            if (DataManager.IsFirstRun)
            {
                Instance.NewButtonRT.anchorMin = Vector2.right * 0.31f + Vector2.up * Instance.NewButtonRT.anchorMin.y;
                Instance.NewButtonRT.anchorMax = Vector2.right * 0.69f + Vector2.up * Instance.NewButtonRT.anchorMax.y;
            }

            // Both buttons start disabled. This file never enables them again, so the button clips
            // presumably do that.
            Instance.NewButton.interactable = false;
            Instance.LoadButton.interactable = false;

            Instance.NewButton.transform.GetChild(0).GetComponent<Image>().color = alphaColor;
            Instance.LoadButton.transform.GetChild(0).GetComponent<Image>().color = alphaColor;
            Instance.LogoImage.color = alphaColor;

            Instance.UIAnimation.Play("Title@TitleIn");
        }

        private void AnimInit()
        {
            // Animation.Play stops other clips on the same layer. Separate layers 1 to 4 let all
            // four clips run together when they are replayed during a skip.
            Instance.UIAnimation["Title@TitleIn"].layer = 1;
            Instance.UIAnimation["Title@NewButtonIn"].layer = 2;
            Instance.UIAnimation["Title@LoadButtonIn"].layer = 3;
            Instance.UIAnimation["Title@LogoIn"].layer = 4;
        }

        private void ButtonsIn()
        {
            // A first run has no save to load, so the Load button's clip is not played.
            if (!DataManager.IsFirstRun)
            {
                Instance.UIAnimation.Play("Title@NewButtonIn");
                Instance.UIAnimation.Play("Title@LoadButtonIn");
            }
            else
            {
                Instance.UIAnimation.Play("Title@NewButtonIn");
            }
        }

        private void LogoIn()
        {
            Instance.UIAnimation.Play("Title@LogoIn");
        }

        private void AnimTitleInCmp()
        {
            m_IsSkipTouched = true;
        }

        /// <summary>
        /// If the intro was skipped, these steps do nothing, so the clips are not restarted after
        /// they were forced to their end.
        /// </summary>
        private void AnimButtonsIn()
        {
            if (!m_IsSkipTouched)
            {
                Instance.ButtonsIn();
            }
        }

        private void AnimLogoIn()
        {
            if (!m_IsSkipTouched)
            {
                Instance.LogoIn();
            }
        }
        #endregion

        #region Event Function
        public void OnClickNewGame(Animation anim)
        {
            if (GameManager.CurrentGameEvent != GameEvent.TITLE)
                return;

            // When a save exists, starting a new game first asks through the delete-data dialog.
            // On a first run, the flag is cleared at once and the warning event follows with a
            // slow fade.
            if (!DataManager.IsFirstRun)
            {
                anim.Play("Title@NewBtnPressed");
                GameManager.Instance.OnSwitchEvent(GameEvent.DELETE_DATA_DIALOG, SwitchAnimType.NONE);
            }
            else
            {
                DataManager.IsFirstRun = false;
                anim.Play("Title@ButtonPressed");
                GameManager.Instance.OnSwitchEvent(GameEvent.WARNING, SwitchAnimType.FADE_SLOWLY);
            }
        }

        public void OnClickLoadGame(Animation anim)
        {
            if (GameManager.CurrentGameEvent != GameEvent.TITLE)
                return;

            // A save whose prologue has ended goes to HOME. Any other save goes back through the
            // WARNING event.
            if (DataManager.IsPrologueEnded)
            {
                anim.Play("Title@ButtonPressed");
                GameManager.Instance.OnSwitchEvent(GameEvent.HOME, SwitchAnimType.FADE_SLOWLY);
            }
            else
            {
                anim.Play("Title@ButtonPressed");
                GameManager.Instance.OnSwitchEvent(GameEvent.WARNING, SwitchAnimType.FADE_SLOWLY);
            }
        }

        public void OnClickSollerenApps()
        {
        }
        #endregion
    }
}
