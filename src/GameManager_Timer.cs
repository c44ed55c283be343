/*
 * Counts arcade time down: Update does nothing unless play is on and the mode is Arcade, and it
 * spends each frame's deltaTime on a running freeze before counting down. ReduceTimeEvent takes 5
 * seconds at once, even during a freeze. CountDown clamps at 0 and raises game over only while
 * isPlay is true, so with 3 seconds left a reduction gives -2, then 0 and a single game over.
 */
using UnityEngine;

namespace FruitRanger
{
    /// <summary>
    /// Arcade mode's countdown: it runs while playing, a bomb takes 5 seconds, a freeze fruit stops
    /// it for 5 seconds, and zero ends the game.
    /// </summary>
    public class GameManager_Timer : MonoBehaviour
    {
        private GameManager_Master gameManagerMaster;
        public float timeLeft = 60f;
        private float freezeLeft;

        void OnEnable()
        {
            SetInitialReferences();
            gameManagerMaster.ReduceTimeEvent += ReduceTime;
            gameManagerMaster.FreezeEvent += Freeze;
        }

        void Update()
        {
            if (!gameManagerMaster.isPlay || DataManager.Instance.getGameMode() != (int)GameMode.Arcade)
            {
                return;
            }

            if (freezeLeft > 0)
            {
                freezeLeft -= Time.deltaTime;
            }
            else
            {
                CountDown(Time.deltaTime);
            }
        }

        void ReduceTime()
        {
            CountDown(5f);
        }

        void Freeze()
        {
            freezeLeft = 5f;
        }

        void CountDown(float seconds)
        {
            timeLeft -= seconds;
            if (timeLeft <= 0 && gameManagerMaster.isPlay)
            {
                timeLeft = 0;
                gameManagerMaster.CallGameOverEvent();
            }
        }

        void SetInitialReferences()
        {
            gameManagerMaster = GetComponent<GameManager_Master>();
        }
    }
}
