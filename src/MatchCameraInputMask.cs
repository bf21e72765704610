/*
 * Ties camera input to this component's enabled state: enabling it unlocks the view and disabling
 * it locks the view.
 */
using UnityEngine;

namespace RalveZa
{
public class MatchCameraInputMask : MonoBehaviour
{
	private MatchCameraView view;

	private void Awake()
	{
		view = GetComponent<MatchCameraView>();
	}

	private void OnEnable()
	{
		view.isLocked = false;
	}

	private void OnDisable()
	{
		view.isLocked = true;
	}

	private void Update()
	{
	}
}
}
