/*
 * Keeps a UI sprite over a waypoint's world position by projecting that point through the game
 * camera's viewport onto the UI camera. The sprite is hidden while the point is behind the camera.
 * TargetSelected sends the player to that waypoint once per Init.
 */
using UnityEngine;

public class PropsHudFollow : MonoBehaviour {
	public WaypointNode Target;
	public float followSpeed = 10f;

	public Camera gameCamera, uiCamera;
	public UISprite image;
	public Vector3 posOffset;
	public Color orColor;

	public Transform cTransform{ get; set; }

	private Vector3 pos;
	private bool _targetSelected;

	void Awake(){
		cTransform = transform;
		image.enabled = false;
	}

	public void Init(){
		_targetSelected = false;
		
		gameCamera = GameController.Instance.mainCamera;
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);

		pos = gameCamera.WorldToViewportPoint(Target.Position + posOffset);
		pos.z = 0;
		cTransform.position = uiCamera.ViewportToWorldPoint(pos);

		image.color = orColor;
		cTransform.localScale = Vector3.one;
	}

	void LateUpdate(){
		float dir = Vector3.Dot((Target.Position - gameCamera.transform.position).normalized, gameCamera.transform.forward);
		// A dot product at or below zero means the target is behind, or level with, the camera's
		// forward plane.
		if(dir <= 0) {
			if(image.enabled)
				image.enabled = false;
		} else {
			if(image.enabled) {
				pos = gameCamera.WorldToViewportPoint(Target.Position + posOffset);
				pos.z = 0;
				// The first visible frame snaps into place; later frames close 20 × deltaTime of
				// the gap, about a third at 60 fps.
				cTransform.position = Vector3.Lerp(cTransform.position, uiCamera.ViewportToWorldPoint(pos), 
				                              20 * Time.deltaTime);
			} else {
				pos = gameCamera.WorldToViewportPoint(Target.Position + posOffset);
				pos.z = 0;
				cTransform.position = uiCamera.ViewportToWorldPoint(pos);
				image.enabled = true;
			}
		}
	}

	public void TargetSelected() {
		if(!_targetSelected) {
			_targetSelected = true;
			var c = image.color;
			c.a = 0.001f;
			image.color = c;
			GameController.Instance.Player.SetWaypoint(Target);
		}
	}
}
