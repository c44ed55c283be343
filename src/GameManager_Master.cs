/*
 * Holds one event per game happening, plus the isPlay flag. Listeners subscribe in their OnEnable,
 * and each Call method invokes its event only when a handler is subscribed, because invoking an
 * event that has none would throw. CallGetGameScoreEvent is the one query: it returns 0 when no
 * score component has subscribed. With several handlers it returns the last one's value, as any
 * multicast delegate with a return value does.
 */
using UnityEngine;

namespace FruitRanger
{
    /// <summary>
    /// The game's event hub on "GameManager": each CallXEvent raises XEvent for its listeners, the
    /// GameManager_ components beside it and the scripts that subscribe.
    /// </summary>
    public class GameManager_Master : MonoBehaviour
    {
        public delegate void GameManagerEventHandler();
        public delegate int GameScoreEventHandler();
        public event GameManagerEventHandler GameOverEvent;
        public event GameManagerEventHandler RefreshShopEvent;
        public event GameManagerEventHandler OpenDreamcoinEvent;
        public event GameManagerEventHandler ReduceLifeEvent;
        public event GameManagerEventHandler IncreaseScoreEvent;
        public event GameManagerEventHandler IncreaseDoubleScoreEvent;
        public event GameManagerEventHandler ShakeCamEvent;
        public event GameManagerEventHandler ReduceTimeEvent;
        public event GameManagerEventHandler FreezeEvent;
        public event GameManagerEventHandler ChangeBackgroundEvent;
        public event GameScoreEventHandler GetGameScoreEvent;

        /// <summary>
        /// Set true by the host to start play and set false here only by CallGameOverEvent; the
        /// timer counts down only while it is true.
        /// </summary>
        public bool isPlay;
        public bool isDreamcoinOn;

        // Play stops before the listeners hear of the game over.
        public void CallGameOverEvent()
        {
            // Cleared before any handler runs, so the timer's CountDown, which checks isPlay,
            // cannot raise a second game over, and every handler already sees play stopped.
            isPlay = false;
            if (GameOverEvent != null)
            {
                GameOverEvent();
            }
        }

        public void CallRefreshShopEvent()
        {
            if (RefreshShopEvent != null)
            {
                RefreshShopEvent();
            }
        }

        public void CallOpenDreamcoinEvent()
        {
            if (OpenDreamcoinEvent != null)
            {
                OpenDreamcoinEvent();
            }
        }

        public void CallReduceLifeEvent()
        {
            if (ReduceLifeEvent != null)
            {
                ReduceLifeEvent();
            }
        }

        public void CallIncreaseScoreEvent()
        {
            if (IncreaseScoreEvent != null)
            {
                IncreaseScoreEvent();
            }
        }

        public void CallIncreaseDoubleScoreEvent()
        {
            if (IncreaseDoubleScoreEvent != null)
            {
                IncreaseDoubleScoreEvent();
            }
        }

        public void CallShakeCamEvent()
        {
            if (ShakeCamEvent != null)
            {
                ShakeCamEvent();
            }
        }

        public void CallReduceTimeEvent()
        {
            if (ReduceTimeEvent != null)
            {
                ReduceTimeEvent();
            }
        }

        public void CallFreezeEvent()
        {
            if (FreezeEvent != null)
            {
                FreezeEvent();
            }
        }

        public void CallChangeBackgroundEvent()
        {
            if (ChangeBackgroundEvent != null)
            {
                ChangeBackgroundEvent();
            }
        }

        public int CallGetGameScoreEvent()
        {
            if (GetGameScoreEvent != null)
            {
                return GetGameScoreEvent();
            }
            return 0;
        }
    }
}
