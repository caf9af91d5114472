/*
 * Positions the main camera at startup and counts rendered frames; its first render also marks
 * MainPlayManager ready.
 */
using UnityEngine;

class MainPlayCamera : MonoBehaviour
{
	public static MainPlayCamera shared;
	public int iRenderCount_;
	
	private void Awake()
	{
		shared = this;
		iRenderCount_ = 0;
		InitCameraPosition();
	}
	
	private void InitCameraPosition()
	{
		Vector3 vInitPosition = Camera.main.gameObject.transform.position;
		// Moving the camera by minus the screen's bottom-left world point puts that corner at the
		// origin: a corner at (-160, -120) shifts the camera by (+160, +120).
		Vector2 vCorner = Camera.main.ScreenToWorldPoint( Vector2.zero );
		vInitPosition.x -= vCorner.x;
		vInitPosition.y -= vCorner.y;
		Camera.main.gameObject.transform.position = vInitPosition;
	}

	private void OnPostRender()
	{
		iRenderCount_++;
		// The frame readiness path: after the first rendered frame, MainPlayManager may start.
		if( !MainPlayManager.shared.bEnoughFrame_ )
		{
			MainPlayManager.shared.bEnoughFrame_ = true;
			MainPlayManager.shared.CheckForUpdate();
		}
	}
}
