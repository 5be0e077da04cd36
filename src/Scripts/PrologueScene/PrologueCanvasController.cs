/*
 * Plays a sequence of prologue pages, typing each message out through the base class's
 * text-drawing loop, which Update drives every frame. OnInit resets the fade, the title and the
 * page counter, then loads the first page. SetNextPrologue picks one of two layouts, with or
 * without a thumbnail, and applies the page's font size, speed and alignment. When typing
 * finishes, a triangle clip plays and a click is allowed. Each click fades in, swaps to the next
 * page at the fade-in event, fades out and starts typing; after the last page, control switches to
 * the home event.
 */
using UnityEngine;
using UnityEngine.UI;
using Solleren;
using UnityEngine.Events;

namespace Solleren
{
    public class PrologueCanvasController : BaseDrowTextBehaviour<PrologueCanvasController>
    {
        private static Animation UIAnimation; //Awake時に獲得

        #region Formatパネル
        [Header("Format1")]
        [SerializeField] private Transform Format1Contents;
        [SerializeField] private Text Format1EpisodeText;
        [SerializeField] private Image Format1ThumbanilImage;
        [SerializeField] private Text Format1MessageText;
        [SerializeField] private Text Format1TriangleText;

        [Header("Format2")]
        [SerializeField] private Transform Format2Contents;
        [SerializeField] private Text Format2MessageText;
        [SerializeField] private Text Format2TriangleText;
        #endregion

        private static RectTransform TitleRT;
        private static Image InSceneFadeBkgImage;
        private static int m_CurrentPrologueNum; //現在のプロローグ番号
        private static PrologueClass m_CurrentPrologue; //現在のプロローグ
        /// <summary>
        /// Set only when typing completes and cleared on each accepted click, so clicks during
        /// typing or transitions do nothing.
        /// </summary>
        private static bool IsClickNextEnable = false; //次のプロローグへいけるかどうか

        protected override void Awake()
        {
            base.Awake();
            UIAnimation = GetComponent<Animation>();
            // The fade image and the title are taken by child index 3 and 4, so the child order
            // under this canvas must stay fixed.
            InSceneFadeBkgImage = transform.GetChild(3).GetComponent<Image>();
            TitleRT = (RectTransform)transform.GetChild(4);
        }

        void Update ()
        {
            Instance.DrowTextUpdate();
        }

        //途中経過時に流すメソッド
        protected override void OnDrowTextUpdated()
        {
        }

        //完了時に流すメソッド
        protected override void OnDrowTextComplete()
        {
            // Typing is done, so the next click is unlocked and the triangle prompt clip starts.
            IsClickNextEnable = true;
            UIAnimation.Play("Prologue@Triangle");
        }

        //テキストにプロローグを反映
        private void SetNextPrologue()
        {
            // Reads the page at the counter, then advances it. Afterwards the counter points at
            // the next page and equals the number of pages shown.
            m_CurrentPrologue = PrologueSceneController.Prologues[m_CurrentPrologueNum];
            m_CurrentPrologueNum += 1;

            //シーンフォーマットをセット
            if (m_CurrentPrologue.IsShowThumbnail)
            {
                // In the thumbnail layout, the image is loaded with isUseCache false, and
                // Format1's message text becomes the draw target.
                Sprite sprite = LoadManager.Instance.OnGetSprite("spriteType", SpriteType.PROLOGUE, "fileName", m_CurrentPrologue.ImageFileName, "isUseCache", false);
                Instance.Format1ThumbanilImage.sprite = sprite;

                Instance.Format1Contents.gameObject.SetActive(true);
                Instance.Format2Contents.gameObject.SetActive(false);
                Instance.DrowText = Format1MessageText;
            }
            else
            {
                Instance.Format1Contents.gameObject.SetActive(false);
                Instance.Format2Contents.gameObject.SetActive(true);
                Instance.DrowText = Format2MessageText;

                //アウトラインの有無
                Instance.DrowText.GetComponent<Outline>().enabled = m_CurrentPrologue.IsOutline;
                //アンカーのセット
                var rt = (RectTransform)Instance.DrowText.transform;
                rt.anchorMin = m_CurrentPrologue.Anchors.Min;
                rt.anchorMax = m_CurrentPrologue.Anchors.Max;
                rt.pivot = m_CurrentPrologue.Anchors.Pivot;
            }

            // Both prompt texts start hidden for each new page.
            Instance.Format1TriangleText.enabled = false;
            Instance.Format2TriangleText.enabled = false;

            // These settings act on DrowText, so they must come after the layout branch picks it,
            // and InitDrowTextBase runs last.
            Instance.DrowText.fontSize = m_CurrentPrologue.FontSize;
            Instance.IntervalForCharacterDisplay = m_CurrentPrologue.DrowSpeed;
            Instance.DrowText.alignment = m_CurrentPrologue.TextAnchor.ToTextAnchor();
            Instance.InitDrowTextBase();
        }

        #region Inedtor
        public void OnInit()
        {
            // The fade background starts fully black and the title is centred before the first
            // page loads.
            InSceneFadeBkgImage.color = Color.black;

            TitleRT.anchoredPosition = Vector2.zero;
            TitleRT.anchorMin = Vector2.one * 0.5f;
            TitleRT.anchorMax = Vector2.one * 0.5f;

            Format1EpisodeText.text = "Episode:" + DataManager.EpisodeCount;

            m_CurrentPrologueNum = 0;
            Instance.SetNextPrologue();
            // Cleared after loading, so no click counts until the first message has finished
            // typing.
            IsClickNextEnable = false;
        }
        public void OnPlayAnimTitleIn()
        {
            // The title clip matches the layout of the page just loaded.
            if (m_CurrentPrologue.IsShowThumbnail)
                UIAnimation.Play("Prologue@TitleInFormat1");
            else
                UIAnimation.Play("Prologue@TitleInFormat2");
        }
        #endregion

        #region アニメーション終了時にイベントで呼ばれる
        private void AnimPrologueComplete()
        {
            // Starts typing the current page when the title clip's event fires.
            Instance.OnDrowTextStart(m_CurrentPrologue.Message);
        }
        private void AnimInScebeFadeInComplete()
        {
            // The next page's content is swapped between the fade-in and fade-out clips; typing
            // starts at the fade-out event.
            Instance.SetNextPrologue();
            UIAnimation.Play("Prologue@InSceneFadeOut");
        }
        private void AnimInScebeFadeOutComplete()
        {
            Instance.OnDrowTextStart(m_CurrentPrologue.Message);
        }
        #endregion

        /// <summary>
        /// 次のプロローグへ
        /// </summary>
        public void OnClickNextPrologue()
        {
            // With three pages, OnInit shows page 0 and the counter becomes 1. Clicks at counter 1
            // and 2 fade to pages 1 and 2. At counter 3 the check 3 < 3 fails, and the home event
            // loads instead.
            if (IsClickNextEnable)
            {
                IsClickNextEnable = false;
                // Stopping the clip leaves whatever it last set, so both triangle texts are
                // switched off by hand.
                UIAnimation.Stop("Prologue@Triangle");
                Instance.Format1TriangleText.enabled = false;
                Instance.Format2TriangleText.enabled = false;

                if (m_CurrentPrologueNum < PrologueSceneController.Prologues.Length)
                    UIAnimation.Play("Prologue@InSceneFadeIn");
                else
                    GameManager.Instance.OnSwitchEvent(GameEvent.HOME, SwitchAnimType.FADE_SLOWLY); //FADEのアニメーションが遅い
            }
        }
    }
}
