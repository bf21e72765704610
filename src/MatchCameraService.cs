/*
 * Fronts the match camera: it owns the shot lists and delegates blending to CameraShotsManager,
 * and panning, zoom, focus and coordinate conversion to MatchCameraView. AddCameraShot registers
 * each shot with the manager, copies the gameplay shot's culling mask onto it and files it as an
 * intro or end-turn shot. Blend requests pick a random shot from the matching list. Centering
 * averages the given world or tile positions and focuses the view on the mean; the coroutine
 * version jumps there directly when the gameplay shot is barely weighted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

namespace RalveZa
{
public class MatchCameraService : MonoBehaviour, IMatchCameraService
{
	#region Injected Properties

	[Inject] public IMatchGridService gridService { get; set; }

	#endregion

	#region SerializeFields

	[SerializeField] MatchCameraView _view;
	[SerializeField] CameraShotsManager _matchShotsManager;
	[SerializeField] Camera _matchCamera;
	[SerializeField] Camera _matchHudCamera;
	[SerializeField] CameraShot _gameplayCameraShot;

	[SerializeField][Range(0f, 2f)] float _shotTransitionDuration;
	[SerializeField] AnimationCurve _shotTransitionCurve;
	#endregion

	public Camera matchCamera { get { return _matchCamera; } }
	public Camera hudCamera { get { return _matchHudCamera; } }
	public CameraShotsManager shotsManager { get { return _matchShotsManager; } }
	public CameraShot gameplayShot { get { return _gameplayCameraShot; } }
	public List<CameraShot> introShots { get; private set; }
	public List<CameraShot> endTurnShots  { get; private set; }

	/// <summary>
	/// The lists are created here so they exist before any AddCameraShot call.
	/// </summary>
	public MatchCameraService()
	{
		this.introShots = new List<CameraShot>();
		this.endTurnShots  = new List<CameraShot>();
	}
	
	public void AddCameraShot(CameraShot shot, MatchCameraShotId id)
	{
		_matchShotsManager.AddShot(shot);
		// Gives added shots the same rendered layers as the gameplay shot.
		shot.camera.cullingMask = gameplayShot.camera.cullingMask;

		switch (id)
		{
			case MatchCameraShotId.Intro:
				introShots.Add(shot);
				break;

			case MatchCameraShotId.EndTurn:
				endTurnShots .Add(shot);
				break;

			// Any id other than Intro or EndTurn, Gameplay included, is logged as an error; the
			// shot stays registered with the manager but goes into neither list.
			default:
				Logger.Error("Invalid match camera shot set: " + id);
				break;
		}
	}

	public void BlendToGamePlayCamera()
	{
		shotsManager.BlendToShot(gameplayShot, _shotTransitionDuration, _shotTransitionCurve);
	}

	public void BlendToIntroShot(bool smooth = true)
	{
		if (introShots.Count > 0)
		{
			// Just blend to a random intro shot.
			int index = UnityEngine.Random.Range(0, introShots.Count);
			CameraShot shot = introShots[index];

			if (smooth)
			{
				shotsManager.BlendToShot(shot, _shotTransitionDuration, _shotTransitionCurve);
			}
			else
			{
				shotsManager.SetCurrentShot(shot);
			}
		}
		else
		{
			shotsManager.SetCurrentShot(gameplayShot);
		}
	}

	public void BlendToEndTurnShot()
	{
		int numEndTurnShots  = endTurnShots .Count;
		// With no end-turn shots nothing happens, unlike the intro fallback.
		if (numEndTurnShots  > 0)
		{
			// Random shot.
			int index = UnityEngine.Random.Range(0, numEndTurnShots );
			CameraShot shot = endTurnShots [index];
			shotsManager.BlendToShot(shot, _shotTransitionDuration, _shotTransitionCurve);
		}
	}

	public void BlendToShot(MatchCameraShotId shotId)
	{
		switch (shotId)
		{
			case MatchCameraShotId.Intro:
				BlendToIntroShot();
				break;

			case MatchCameraShotId.EndTurn:
				BlendToEndTurnShot();
				break;

			case MatchCameraShotId.Gameplay:
				BlendToGamePlayCamera();
				break;

			default:
				Logger.Error("BlendToShot: Invalid match camera shot " + shotId);
				break;
		}
	}

	public void SetEnabled(bool enabled)
	{
		matchCamera.gameObject.SetActive(enabled);
	}

	public void SetLocked(bool locked)
	{
		_view.SetLocked(locked);
	}

	public bool IsInFocusArea(params Vector3[] worldPositions)
	{
		// True only if every position is in the focus area; an empty array gives true.
		return !worldPositions.Any(p => !_view.IsPositionInFocusArea(p));
	}

	public bool IsInFocusArea(params TileModel[] tiles)
	{
		return !tiles.Any(t => !_view.IsPositionInFocusArea(gridService.TileToWorld(t.position)));
	}

	public void CenterOnto(params Vector3[] worldPositions)
	{
		// An empty input leaves the camera where it is, instead of dividing by zero.
		if (worldPositions.Length == 0)
			return;
		
		Vector3 middle = Vector3.zero;
		foreach (var p in worldPositions)
		{
			middle += p;
		}
		// Example: the points (0,0,0) and (4,0,2) give a middle of (2,0,1).
		middle /= worldPositions.Length;
		
		_view.FocusOnPosition(middle);
	}

	public void CenterOnto(params TileModel[] tiles)
	{
		var positions = tiles.Select(t => gridService.TileToWorld(t.position)).ToArray();
		CenterOnto(positions);
	}


	public IEnumerator CenterOntoCoroutine(params Vector3[] worldPositions)
	{
		if (worldPositions.Length == 0)
			yield break;
		
		Vector3 middle = Vector3.zero;
		foreach (var p in worldPositions)
		{
			middle += p;
		}
		middle /= worldPositions.Length;
		
		// When the gameplay shot has under 0.1 weight in the current blend, the view is placed
		// directly instead of animated.
		if (gameplayShot.weight < 0.1f)
		{
			SetPositionOnMap(middle);
			yield break;
		}

		yield return StartCoroutine(_view.FocusOnPositionCoroutine(middle));
	}
	
	public IEnumerator CenterOntoCoroutine(params TileModel[] tiles)
	{
		var positions = tiles.Select(t => gridService.TileToWorld(t.position)).ToArray();
		yield return StartCoroutine(CenterOntoCoroutine(positions));
	}

	public void FollowCurve(UniformPolyCurve curve, float curvePos)
	{
		_view.FollowCurve(curve, curvePos);
	}

	public void SetPositionOnMap(Vector3 position)
	{
		_view.SetPositionOnMap(position);
	}

	public void ZoomTo(float zoom)
	{
		_view.ZoomTo(zoom);
	}
	
	public IEnumerator ZoomToCoroutine(float zoom)
	{
		yield return StartCoroutine(_view.ZoomToCoroutine(zoom));
	}

	public Point2 MouseToTilePosOnMap()
	{
		return _view.MouseToTilePosOnMap();
	}
	
	public Vector3 ViewportToWorldPosOnMap(float x, float y)
	{
		return _view.ViewportToWorldPosOnMap(x, y);
	}
	
	public Vector3 ScreenToWorldPosOnMap(Vector2 screenPos)
	{
		// Converts to viewport coordinates; for example, x 960 on a 1920-wide screen becomes 0.5.
		screenPos.x /= Screen.width;
		screenPos.y /= Screen.height;
		return _view.ViewportToWorldPosOnMap(screenPos.x, screenPos.y);
	}
	
	public Ray ScreenPointToRay(Vector3 screenPos)
	{
		return matchCamera.ScreenPointToRay(screenPos);
	}
	
	public Vector3 GetCurrentMapFocusPoint()
	{
		return _view.cameraState.focalPoint;
	}
	
	public IEnumerator PlayAttackShakeAnimation()
	{
		yield return StartCoroutine(_view.PlayShakeAnimCoroutine());
	}
}
}
