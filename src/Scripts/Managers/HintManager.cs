/*
 * Singleton manager that adds nothing beyond the base class Awake.
 */
using UnityEngine;

namespace Solleren {
    public class HintManager : BaseManagerBehaviour<HintManager> {
        public HintManager() {
        }

        protected override void Awake() {
            base.Awake();
        }

        /* Use this for initialization */
        private void Start() {
        }

        private void Update() {

        }
    }
}
