/*
 * Each frame eases the camera's field of view toward 50 plus the player's height, clamped between
 * MinSize and MaxSize.
 */
using UnityEngine;

public class Camera_Zoom : MonoBehaviour {

	public Camera _camera;
	public GameObject _player;
	public float speed;

	public float MaxSize = 60f;
	public float MinSize = 50f;

	public float CameraSize = 6f;

	

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {


		if (this._player != null) 
		{
			// At y = 5 the target is 55; at y = 20 it clamps to 60.
			this.CameraSize = 50 + this._player.transform.position.y;
		}


		if (this.CameraSize >= this.MaxSize) {
			this.CameraSize = this.MaxSize;

		}

		if (this.CameraSize <= this.MinSize) {
			this.CameraSize = this.MinSize;

		}
		

		this._camera.fieldOfView = Mathf.Lerp (this._camera.fieldOfView, this.CameraSize, Time.deltaTime * this.speed);
	}
}
