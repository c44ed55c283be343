/*
 * Keeps the renderer on the equipped background: OnEnable subscribes ShowBackground to
 * ChangeBackgroundEvent on the GameManager_Master of the same object, which must already be there,
 * and Start shows it once. ShowBackground sets the sprite of the backgrounds entry whose name
 * equals DataManager's equipped name; with no match the sprite stays as it was.
 */
using UnityEngine;

namespace FruitRanger
{
    /// <summary>
    /// Shows the equipped background, at start and whenever the shop changes it.
    /// </summary>
    public class GameManager_Background : MonoBehaviour
    {
        private GameManager_Master gameManagerMaster;
        public Background[] backgrounds;
        public SpriteRenderer backgroundRenderer;

        void OnEnable()
        {
            SetInitialReferences();
            gameManagerMaster.ChangeBackgroundEvent += ShowBackground;
        }

        void Start()
        {
            ShowBackground();
        }

        void ShowBackground()
        {
            string equipped = DataManager.Instance.getSetupBackground();
            foreach (Background background in backgrounds)
            {
                if (background.name == equipped)
                {
                    backgroundRenderer.sprite = background.image;
                }
            }
        }

        void SetInitialReferences()
        {
            gameManagerMaster = GetComponent<GameManager_Master>();
        }
    }
}
