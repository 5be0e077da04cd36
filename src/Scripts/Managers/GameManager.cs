/*
 * Tracks the game's screen events as a fixed ten-slot history, newest first. Slot 0 is the current
 * event and slot 1 the previous one, and other code reads both statically. OnSwitchEvent pushes a
 * new event and asks the scene loader to switch, while the other two public methods remove
 * entries.
 */
using UnityEngine;
using Solleren;

namespace Solleren {
    /// <summary>
    /// 전체 게임에 대한 game event 들을 저장하고 관리하는 클래스
    /// </summary>
    public class GameManager : BaseManagerBehaviour<GameManager> {
        public GameManager() {
        }

        /// <summary>
        /// 해당 팝업으로 finish 시 돌아갈수 있는 主 팝업을 설정 후 switch
        /// </summary>
        public void OnSwitchEvent(GameEvent gameEvent, SwitchAnimType type = SwitchAnimType.NONE) {
            // Switching to the event that is already current is ignored, unless the current event
            // is WARNING.
            if (GameEvent.WARNING != CurrentGameEvent &&
                gameEvent == CurrentGameEvent) {
                return;
            }

            if (GameEvent.WARNING == CurrentGameEvent ||
                gameEvent != CurrentGameEvent) {
                AddGameEventHistory(gameEvent);
            }

            SceneLoadManager.Instance.OnSwitchScene(type);

            Utility.Log("CurrentEvent:" + CurrentGameEvent + 
                        "\nPreviousEvent:" + PreviousGameEvent + 
                        "\nPrevious2Event:" + s_GameEventHistory[2]);
        }

        public static GameEvent CurrentGameEvent {
            get { return GameManager.s_GameEventHistory[0];}
        }

        public static GameEvent PreviousGameEvent {
            get { return GameManager.s_GameEventHistory[1]; }
        }

        public GameEvent[] GameEventHistory
        {
            get { return GameManager.s_GameEventHistory; }
        }
        
        private static GameEvent[] s_GameEventHistory = new GameEvent[10];
        private void AddGameEventHistory(GameEvent gameEvent) {
            // Shifts every entry one slot toward the end, so the oldest entry in slot 9 is lost.
            for (int i = s_GameEventHistory.Length - 1; 0 < i; i--) {
                s_GameEventHistory[i] = s_GameEventHistory[i - 1];
            }

            s_GameEventHistory[0] = gameEvent;
        }

        public void OnDecreaseEventHistory(int decreaseCount = 1) {
            // Shifts entries toward slot 0 by decreaseCount, and the last decreaseCount slots keep
            // their old values; with 1, slots 8 and 9 end up equal.
            for (int i = decreaseCount; i < s_GameEventHistory.Length; i++) {
                s_GameEventHistory[i - decreaseCount] = s_GameEventHistory[i];
            }
        }

        public void OnRemovePreviousEventHistory() {
            // Drops only slot 1 and keeps slot 0, so the event two back becomes the previous one,
            // and slot 9 ends up duplicated in slot 8.
            for (int i = 2; i < s_GameEventHistory.Length; i++) {
                s_GameEventHistory[i - 1] = s_GameEventHistory[i];
            }
        }
    }
}
