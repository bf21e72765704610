using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace RalveZa
{
	/** <summary>Provides an interface to handling match cameras.</summary> */
	public interface IMatchCameraService
	{
		/** <summary>Gets the primary game camera.</summary> */
		Camera matchCamera { get; }
		
		/** <summary>Gets the primary hud camera.</summary> */
		Camera hudCamera { get; }
		
		/** <summary>Gets the tracker which holds the shots for easy switching.</summary> */
		CameraShotsManager shotsManager { get; }
		
		/** <summary>Gets the default match shot.</summary> */
		CameraShot gameplayShot { get; }
		
		/** <summary>Gets all of the intro shots, usually in the order they are played.</summary> */
		List<CameraShot> introShots { get; }
		
		/** <summary>Gets all the endTurnShots, in the order they are added.</summary> */
		List<CameraShot> endTurnShots { get; }

		/** <summary>Adds a camera shot to the camera service.</summary> */
		void AddCameraShot(CameraShot shot, MatchCameraShotId id);
		
		/** <summary>Blends the default gameplay shot.</summary> */
		void BlendToGamePlayCamera();
		
		/** <summary>Begins a slow blend to all the shots made on the map.</summary> */
		void BlendToIntroShot(bool smooth = true);

		/** <summary>Blends to the general end turn shot.</summary> */
		void BlendToEndTurnShot();
		
		/** <summary>Blends to the shot with the shotId provided.</summary> */
		void BlendToShot(MatchCameraShotId shotId);
		
		/** <summary>Enables or disables.</summary> */
		void SetEnabled(bool enabled);

		/** <summary>Enabled or disables the shot switching and blending, as well as the camera offset logic.</summary> */
		void SetLocked(bool locked);
		
		/** <summary>Determines if the camera will be able to fit the tiles and still keep 50% visible of the screen</summary> */
		bool IsInFocusArea(params Vector3[] worldPositions);
		
		/** <summary>Determines if the camera will be able to fit the tiles and still keep 50% visible of the screen</summary> */
		bool IsInFocusArea(params TileModel[] tiles);
		
		/** <summary>Tweens the camera to fit the position provided.</summary> */
		void CenterOnto(params Vector3[] worldPositions);
		
		/** <summary>Tweens the camera to fit the position provided.</summary> */
		void CenterOnto(params TileModel[] tiles);
		
		/** <summary>Tweens the camera to fit the position provided.</summary> */
		IEnumerator CenterOntoCoroutine(params Vector3[] worldPositions);

		/** <summary>Tweens the camera to fit the position provided.</summary> */
		IEnumerator CenterOntoCoroutine(params TileModel[] tiles);

		/** <summary>Makes the camera follow a curve.</summary> */
		void FollowCurve(UniformPolyCurve curve, float curvePos);
		
		/** <summary>Sets the position the camera is tracking on the map (in world space) (as defaultShot.localPositiony)</summary> */
		void SetPositionOnMap(Vector3 position);
		
		/** <summary>Zooms the match camera active matchCameraShot to a new value.</summary> */
		void ZoomTo(float zoom);
		
		/** <summary>Coroutine to zoom the match camera active matchCameraShot to a new value.</summary> */
		IEnumerator ZoomToCoroutine(float zoom);
		
		/** <summary>Creates a ray from the match camera given a screen position.</summary> */
		Ray ScreenPointToRay(Vector3 screenPos);
		
		/** <summary>Takes the mouse's screenspace cursor position and gets the TileModel.Position2 of the world pos that would intercept it, within mapModel.</summary> */
		Point2 MouseToTilePosOnMap();
		
		/** <summary>Takes the viewport  and gets the world position of the provided viewport coordinates.</summary> */
		Vector3 ViewportToWorldPosOnMap(float x, float y);
		
		/** <summary>Takes the position and gets the world position on the map of the screen position provided.</summary> */
		Vector3 ScreenToWorldPosOnMap(Vector2 screenPos);

		/** <summary>gets the world position which the camera is centered on (CameraRotationRoot.localPosition)</summary> */
		Vector3 GetCurrentMapFocusPoint ();
		
		/** <summary>Shakes the match camera - used for attacks against units</summary> */
		IEnumerator PlayAttackShakeAnimation();
	}
}
