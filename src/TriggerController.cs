/*
 * Drives a touch-controlled crossbow. Each frame it redraws the two string lines from their
 * anchors to this trigger. While the game master reports play, it loads an arrow after a delay,
 * follows the first touch to pull back and aim, and fires when the touch ends. The trigger's local
 * x is the draw distance, clamped between -0.05 and its starting x. The grandparent transform
 * carries the aim rotation and the loaded arrow. Update starts a reload only when no arrow is held
 * and none is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerController : MonoBehaviour {
	public Transform crossbowBoneAtas;
	private float maxStretch = 2.3f;
	private float maxStretchSqr;

	public LineRenderer crossbowLineLeft;
	public LineRenderer crossbowLineRight;

	public Transform crossbowBoneLeft;
	public Transform crossbowBoneRight;

	private Ray rayToMouse;
	private bool clickedOn;
	private Vector3 defaultTriggerPosition;
	private Vector3 defaultCrossbowBoneLeftRotation;
	private Vector3 defaultCrossbowBoneRightRotation;
	private Transform pointRotate;
	public Transform theArrow;
	private Transform activeArrow;
	private float reloadTime = 0.5f;
	private bool reloading;
	private GameManager_Audio AudioManager;

	private Vector2 firstTouch;
	private Vector2 dragTouch;

	FruitRanger.GameManager_Master gameManagerMaster;
	
	void Start () {
		SetInitialReferences();
		LineRendererSetup();
	}

	void Update () {
		LineRendererUpdate();

        if (gameManagerMaster.isPlay)
        {
            if (activeArrow == null && !reloading)
            {
                Reload();
            }

            if (Input.touchCount > 0)
            {
                // Only the first touch is used. Each frame with a touch aims, and the Ended phase
                // also releases after that final drag.
                Touch touch = Input.GetTouch(0);
                dragTouch = touch.position;
                Dragging();

                if (touch.phase == TouchPhase.Ended)
                {
                    Release();
                }
            }
        }
        
        
    }

    void Play()
    {
        if (!reloading)
        {
            Reload();
        }
        
    }

	void LineRendererSetup () {
		crossbowLineLeft.sortingLayerName = "Crossbow";
		crossbowLineLeft.sortingOrder = 3;
		crossbowLineRight.sortingLayerName = "Crossbow";
		crossbowLineRight.sortingOrder = 3;
		pointRotate = transform.parent;
	}

	void LineRendererUpdate () {
		crossbowLineLeft.SetPosition(0, crossbowLineLeft.transform.position);
		crossbowLineRight.SetPosition(0, crossbowLineRight.transform.position);
		crossbowLineLeft.SetPosition(1, transform.position);
		crossbowLineRight.SetPosition(1, transform.position);

		// While the arrow's body is kinematic it is kept on the trigger each frame; Shoot clears
		// isKinematic so physics moves it.
		if (activeArrow != null && activeArrow.GetComponent<Rigidbody2D>().isKinematic) {
			activeArrow.transform.position = transform.position;
		}
	}

	void Dragging() {
		Vector3 touchPosWorld = Camera.main.ScreenToWorldPoint(dragTouch);

		// Touches above world y -3.5 are ignored, so only drags in the lower area aim the
		// crossbow.
		if (touchPosWorld.y <= -3.5f) {
			Vector3 trajectory = touchPosWorld - crossbowBoneAtas.position;
			touchPosWorld.z = 0f;
			Vector3 touchPosLocal = transform.parent.transform.InverseTransformPoint(touchPosWorld);

			// Clamps the draw between -0.05 and the rest x; the grandparent's local y follows
			// touch y scaled by 1/100.
			transform.localPosition = new Vector3(Mathf.Clamp(touchPosLocal.x, -0.05f, defaultTriggerPosition.x), 0f, 0f);
			transform.parent.parent.localPosition = new Vector3(0f, touchPosLocal.y / 100f, touchPosLocal.z);
			
			// Bends the limbs symmetrically from 270 degrees by five degrees per unit of trigger
			// x; at x = 0.4 they sit at 268 and 272.
			crossbowBoneLeft.localRotation = Quaternion.Euler(0f, 0f, 270f - transform.localPosition.x * 5);
			crossbowBoneRight.localRotation = Quaternion.Euler(0f, 0f, 270f + transform.localPosition.x * 5);
			
			Vector3 normalizedTrajectory = trajectory;
			normalizedTrajectory.Normalize();
			// The aim angle follows the vector from the top bone to the touch. Adding 90 makes a
			// straight-down vector (-90 degrees) give zero rotation.
			float rotZ = Mathf.Atan2(normalizedTrajectory.y, normalizedTrajectory.x) * Mathf.Rad2Deg;
			transform.parent.parent.localRotation = Quaternion.Euler(0f, 0f, rotZ + 90f);
		}
	}
	
	void Reload() {
		reloading = true;
		StartCoroutine(ReloadEffect());
	}

	IEnumerator ReloadEffect() {
		yield return new WaitForSeconds(reloadTime);
		// Spawns the arrow at the trigger with the aim rotation and parents it to the aiming
		// transform, with its collider off until it is fired.
		activeArrow = Instantiate(theArrow, transform.position, transform.parent.parent.localRotation) as Transform;
		activeArrow.parent = transform.parent.parent;
		activeArrow.GetComponent<BoxCollider2D>().enabled = false;
		reloading = false;
	}

	void Release() {
		
		// Fires only if the trigger is pulled more than 0.1 below its rest x and an arrow is
		// loaded; a smaller pull leaves the arrow in place.
		if (transform.localPosition.x < defaultTriggerPosition.x - 0.1f && activeArrow != null) {
			Shoot();
		}
		
		// Moves from rest toward the current position by at most deltaTime, so with deltaTime 0.02
		// the trigger lands within 0.02 of rest.
		transform.localPosition = Vector3.MoveTowards(defaultTriggerPosition, transform.localPosition, 1f * Time.deltaTime);
        transform.parent.parent.localPosition = new Vector3(transform.parent.parent.localPosition.x, 0f, transform.parent.parent.localPosition.z);
        
		crossbowBoneLeft.localRotation = Quaternion.Euler(0f, 0f, 270f);
		crossbowBoneRight.localRotation = Quaternion.Euler(0f, 0f, 270f);
	}

	void Shoot () {
		activeArrow.GetComponent<Rigidbody2D>().isKinematic = false;
		activeArrow.GetComponent<BoxCollider2D>().enabled = true;
		// Unparenting hands the arrow to physics in world space, and clearing activeArrow lets
		// Update schedule the next reload.
		activeArrow.parent = null;
		activeArrow = null;
	}

	void SetInitialReferences () {
		gameManagerMaster = GameObject.Find("GameManager").GetComponent<FruitRanger.GameManager_Master>();
		AudioManager = GameObject.Find("AudioManager").GetComponent<GameManager_Audio>();
		rayToMouse = new Ray(new Vector3(0, -3.5f, 0), Vector3.zero);
		maxStretchSqr = maxStretch * maxStretch;
		// The rest position is captured once from the trigger's scene placement; the clamp in
		// Dragging and the threshold in Release both depend on it.
		defaultTriggerPosition = transform.localPosition;
	}
}
