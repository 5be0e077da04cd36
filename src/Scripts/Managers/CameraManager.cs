/*
 * Positions the camera rig for a named view. The object holding this singleton is the rig root,
 * its first child is a tilt pivot, and that pivot's first child is the camera. Start caches the
 * pivot and the camera, so OnInit must not run before Start.
 */
using UnityEngine;
using Solleren;

namespace Solleren {
    /// <summary>
    /// 카메라 제어 클래스
    /// </summary>
    public class CameraManager : BaseManagerBehaviour<CameraManager> {
        public enum CameraType : int {
            HOME,
        }

        private Transform       m_RotateXParent;
        private Transform       m_MainCamera;
        /// <summary>
        /// Height of the rig root for the HOME view, so OnInit places the root at (0, 2.5, 0).
        /// </summary>
        private float           m_CameraLookY = 2.5f;

        // Use this for initialization
        protected override void Awake () {
            base.Awake();

            Screen.fullScreen = false;
        }

        private void Start () {
        // Depends on child order in the hierarchy: index 0 must be the pivot, and the pivot's
        // index 0 must be the camera.
        CameraManager.Instance.m_RotateXParent = transform.GetChild(0);
        CameraManager.Instance.m_MainCamera  = m_RotateXParent.GetChild(0);
        }
        
        private void Update() {
            if (Utility.IsAndroid) {
                if (Input.GetKeyDown(KeyCode.Escape)) {
                }
                else {
                    return;
                }
            }
            
        }

        public void OnInit(CameraManager.CameraType type) {
            switch (type) {
                case CameraType.HOME:
                    gameObject.transform.position      = Vector3.up * CameraManager.Instance.m_CameraLookY;
                    gameObject.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    CameraManager.Instance.m_RotateXParent.localPosition = Vector3.zero;
                    // For HOME the pivot tilts 60 degrees about X, and the camera then sits 45
                    // units back along the pivot's local -Z, so it looks down at the root from
                    // above and behind.
                    CameraManager.Instance.m_RotateXParent.localRotation = Quaternion.Euler(Vector3.right * 60f);
                    m_MainCamera.localPosition = Vector3.back * 45f;
                    CameraManager.Instance.m_MainCamera.localRotation = Quaternion.Euler(Vector3.zero);
                break;
            }            
        }
    }
}
