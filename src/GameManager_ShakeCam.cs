/*
 * Shakes the camera on each ShakeCamEvent: a coroutine, every frame until the frames' deltaTime
 * adds up to shakeTime, places the camera at the rest position plus random x and y offsets within
 * plus or minus shakeAmount, then puts it back. The rest position is read only once, in Start, so
 * a camera moved later is still returned to where it was at start.
 */
using UnityEngine;
using System.Collections;

namespace FruitRanger
{
    /// <summary>
    /// Shakes the main camera briefly around its rest position, then puts it back.
    /// </summary>
    public class GameManager_ShakeCam : MonoBehaviour
    {
        private GameManager_Master gameManagerMaster;
        public float shakeTime = 0.3f;
        public float shakeAmount = 0.2f;
        private Vector3 restPosition;

        void OnEnable()
        {
            SetInitialReferences();
            gameManagerMaster.ShakeCamEvent += ShakeCam;
        }

        void Start()
        {
            restPosition = Camera.main.transform.position;
        }

        void ShakeCam()
        {
            StartCoroutine(Shake());
        }

        IEnumerator Shake()
        {
            for (float shaken = 0; shaken < shakeTime; shaken += Time.deltaTime)
            {
                Camera.main.transform.position = restPosition + new Vector3(Random.Range(-shakeAmount, shakeAmount), Random.Range(-shakeAmount, shakeAmount), 0f);
                yield return null;
            }
            Camera.main.transform.position = restPosition;
        }

        void SetInitialReferences()
        {
            gameManagerMaster = GetComponent<GameManager_Master>();
        }
    }
}
