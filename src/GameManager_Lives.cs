using UnityEngine;

namespace FruitRanger
{
    /// <summary>
    /// Classic mode's lives: a missed fruit or a bomb takes one, and none left ends the game.
    /// </summary>
    public class GameManager_Lives : MonoBehaviour
    {
        private GameManager_Master gameManagerMaster;
        public int lives = 3;

        void OnEnable()
        {
            SetInitialReferences();
            gameManagerMaster.ReduceLifeEvent += ReduceLife;
        }

        void ReduceLife()
        {
            lives--;
            if (lives == 0)
            {
                gameManagerMaster.CallGameOverEvent();
            }
        }

        void SetInitialReferences()
        {
            gameManagerMaster = GetComponent<GameManager_Master>();
        }
    }
}
