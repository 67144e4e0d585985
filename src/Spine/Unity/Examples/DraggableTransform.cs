/*
 * Moves the object by the pointer's world-space motion while it is dragged. Update samples the
 * pointer each frame, and OnMouseDrag moves the object by the last frame's change.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class DraggableTransform : MonoBehaviour {
		Vector2 mousePreviousWorld, mouseDeltaWorld;
		Camera mainCamera;

		void Start () {
			this.mainCamera = Camera.main;
		}

		void Update () {
			Vector3 mouseScreenPos = Input.mousePosition;
			// Using the camera's negated z as the depth reaches the z = 0 plane when the camera
			// sits at negative z.
			Vector2 mouseWorldPos = (Vector2)this.mainCamera.ScreenToWorldPoint(new Vector3(mouseScreenPos.x, mouseScreenPos.y, -this.mainCamera.transform.position.z));

			this.mouseDeltaWorld = mouseWorldPos - this.mousePreviousWorld;
			this.mousePreviousWorld = mouseWorldPos;
		}

		void OnMouseDrag () {
			this.transform.Translate(this.mouseDeltaWorld);
		}
	}

}
