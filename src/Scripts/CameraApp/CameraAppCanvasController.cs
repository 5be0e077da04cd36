/*
 * Shows a live camera feed in a RawImage inside the app panel. OnInit sets the requested capture
 * size from screen pixels times the content's anchor span, creates the texture for device 0,
 * rotates and flips the image on Android or iPhone, then over separate frames starts capture,
 * zooms the home screen out, plays scale-in and slides in the close button. OnClickCameraTurn
 * switches between devices 0 and 1 through TurnCamera, which stops and destroys the old texture
 * before making the new one. When scale-out completes, the texture is stopped and destroyed and
 * the scene is marked inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Solleren
{
    /// <summary>
    /// カメラのUI制御を行うクラス
    /// </summary>
    public class CameraAppCanvasController : BaseCanvasControllerBehaviour<CameraAppCanvasController>
    {
        #region HideInspector

        private static Animation UIAnimation;

        #endregion

        #region InspectorVariable

        [SerializeField] private RectTransform ContentRT;
        [SerializeField] private RawImage CameraRawIamge;

        #endregion

        #region PrivateVariable

        /// <summary>
        /// The single texture this controller owns; TurnCamera and AnimScaleOutComplete stop and
        /// destroy it.
        /// </summary>
        private WebCamTexture m_WebCamTex;
        /// <summary>
        /// Requested capture size in screen pixels; the canvas fields below hold the same area in
        /// canvas units.
        /// </summary>
        private int m_CameraWidth;
        private int m_CameraHeight;
        private float m_CanvasWidth;
        private float m_CanvasHeight;

        /// <summary>
        /// Chooses which device TurnCamera switches to next.
        /// </summary>
        private bool m_IsFrontCamera;


        private int m_FPS = 30;

        #endregion

        #region UnityEventFunction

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

        #region MyMethod

        private void InitAwake()
        {
            UIAnimation = GetComponent<Animation>();

            Instance.ContentRT.localScale = Vector3.zero;
        }

        private void InitStart()
        {
        }

        public IEnumerator OnInit()
        {
            var oneFrame = new WaitForEndOfFrame();

            // Screen pixels times anchor span, e.g. a 1080-pixel-wide screen with anchors 0 to 1
            // requests 1080.
            Instance.m_CameraWidth = (int)(Screen.width * (Instance.ContentRT.anchorMax.x - Instance.ContentRT.anchorMin.x));
            Instance.m_CameraHeight = (int)(Screen.height * (Instance.ContentRT.anchorMax.y - Instance.ContentRT.anchorMin.y));
            Instance.m_CanvasWidth = 1242f * (Instance.ContentRT.anchorMax.x - Instance.ContentRT.anchorMin.x);
            Instance.m_CanvasHeight = Config.SCREEN_CANVAS_SCALER_Y * (Instance.ContentRT.anchorMax.y - Instance.ContentRT.anchorMin.y);
            // SetCamera reads the capture size, so it must follow these assignments; it needs at
            // least one camera device.
            Instance.SetCamera(isSetFront: true);

            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Instance.CameraRawIamge.transform.GetComponent<RectTransform>().anchorMin = Vector2.one * 0.5f;
                Instance.CameraRawIamge.transform.GetComponent<RectTransform>().anchorMax = Vector2.one * 0.5f;
                // Width and height are swapped because the image is then turned −90° about z,
                // which exchanges its on-screen sides; the y scale of −1 flips it vertically.
                Instance.CameraRawIamge.transform.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(Instance.m_CanvasHeight, Instance.m_CanvasWidth);
                Instance.CameraRawIamge.transform.localScale = new Vector3(1f, -1f, 1f);
                var angle = Instance.CameraRawIamge.transform.localRotation.eulerAngles;
                Instance.CameraRawIamge.transform.localRotation = Quaternion.Euler(angle.x, angle.y, angle.z - 90f);
            }

            yield return oneFrame;

            // Capture starts one frame after the texture is set up, and the zoom and scale-in
            // follow in later frames.
            Instance.m_WebCamTex.Play();

            yield return oneFrame;

            HomeCanvasController.Instance.OnPlayAnimZoomOut();

            yield return oneFrame;

            Instance.OnAnimScaleIn();
            CommonUIController.Instance.OnUISlideIn(CommonUIType.APP_CLOSE_BTN);
        }

        private void SetCamera(bool isSetFront)
        {
            // True selects device index 0, false selects index 1.
            var deviceIndex = isSetFront ? 0 : 1;
            Instance.m_WebCamTex = new WebCamTexture(WebCamTexture.devices[deviceIndex].name,
                Instance.m_CameraWidth, Instance.m_CameraHeight, Instance.m_FPS);
            m_IsFrontCamera = isSetFront;
            Instance.CameraRawIamge.texture = Instance.m_WebCamTex;
        }

        public void OnClickCamera()
        {
            Utility.Log("Camera");
        }

        /// <summary>
        /// インカメラとアウトカメラを切り替えるメソッド
        /// </summary>
        public void OnClickCameraTurn()
        {
            // With only one device nothing happens.
            if (1 < WebCamTexture.devices.Length)
            {
                // Hosted on GameManager, so the coroutine does not depend on this object's active
                // state.
                GameManager.Instance.StartCoroutine(Instance.TurnCamera());
            }
        }

        private IEnumerator TurnCamera()
        {
            var oneFrame = new WaitForEndOfFrame();
            // The old texture is stopped and destroyed before the replacement is made, with a
            // frame between each step, so only one texture holds the feed.
            Instance.m_WebCamTex.Stop();
            Destroy(Instance.m_WebCamTex);
            yield return oneFrame;
            Instance.SetCamera(!m_IsFrontCamera);
            yield return oneFrame;
            Instance.m_WebCamTex.Play();
        }

        /// <summary>
        /// アプリを表示するアニメーションを行うメソッド
        /// </summary>
        public void OnAnimScaleIn()
        {
            UIAnimation.Play("CameraApp@ScaleIn");
        }

        /// <summary>
        /// アニメーションが完了した時に呼ばれるメソッド
        /// </summary>
        private void AnimScaleInComplete()
        {
        }

        /// <summary>
        /// アプリを非表示するアニメーションを行うメソッド
        /// </summary>
        public void OnAnimScaleOut()
        {
            UIAnimation.Play("CameraApp@ScaleOut");
        }

        /// <summary>
        /// アニメーションが完了した時に呼ばれるメソッド
        /// </summary>
        private void AnimScaleOutComplete()
        {
            // Releases the camera before the scene is marked inactive.
            Instance.m_WebCamTex.Stop();
            Destroy(Instance.m_WebCamTex);
            CameraAppSceneController.IsSceneActive = false;
        }

        #endregion
    }
}
