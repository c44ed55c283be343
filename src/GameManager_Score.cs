/*
 * Counts points and fruits hit from the hub's score events: a normal hit adds 1 point and a
 * double-score hit adds 2, and each counts one fruit hit, so three normal hits and one double give
 * score 5 with 4 fruits hit. It answers the hub's score query with the score. At game over it
 * saves the last score, the high score and the fruits hit, under HSEndless in Classic and
 * HSTimeChallenge in any other mode.
 */
using UnityEngine;

namespace FruitRanger
{
    /// <summary>
    /// Keeps the score, and at game over saves it under the mode's keys with the fruits hit.
    /// </summary>
    public class GameManager_Score : MonoBehaviour
    {
        private GameManager_Master gameManagerMaster;
        public int score;
        private int fruitsHit;

        void OnEnable()
        {
            SetInitialReferences();
            gameManagerMaster.IncreaseScoreEvent += IncreaseScore;
            gameManagerMaster.IncreaseDoubleScoreEvent += IncreaseDoubleScore;
            gameManagerMaster.GetGameScoreEvent += GetGameScore;
            gameManagerMaster.GameOverEvent += SaveScore;
        }

        void IncreaseScore()
        {
            score++;
            fruitsHit++;
        }

        void IncreaseDoubleScore()
        {
            score += 2;
            fruitsHit++;
        }

        int GetGameScore()
        {
            return score;
        }

        void SaveScore()
        {
            string key = DataManager.Instance.getGameMode() == (int)GameMode.Classic ? "HSEndless" : "HSTimeChallenge";
            DataManager.Instance.setLastscore(key + "LS", score);
            DataManager.Instance.setHighscore(key, score);
            DataManager.Instance.SetFruitSliced(fruitsHit);
        }

        void SetInitialReferences()
        {
            gameManagerMaster = GetComponent<GameManager_Master>();
        }
    }
}
