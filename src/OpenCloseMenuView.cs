/*
 * Side menu that slides its parent horizontally between an open and a closed position. Start
 * records the open position, moves the parent right by the widget width to close it, and hides the
 * children. Open and Close start a 0.25 s tween only while no tween is in progress. Update waits
 * for the tween to stop, then flips isOpen and hides the children after a close. Dragging right
 * far enough triggers the close button.
 */
namespace RalveZa
{
	using UnityEngine;
	using strange.extensions.mediation.impl;
	using System.Linq;

	public class OpenCloseMenuView : View
	{
		protected Vector3 closedPosition;
		protected Vector3 openPosition;
		public bool isOpen = false;
		protected GoTween anim;

		public UIButton closeButton;

		public BoxCollider restOfScreenCollider;
		public bool usesRestOfScreenCollider = false;

		protected Vector2 dragCheck;

		// Use this for initialization
		protected override void Start()
		{
			openPosition = transform.parent.localPosition;
			// Example: open x 0 and width 400 give a closed x of 400.
			closedPosition = openPosition + new Vector3(GetComponent<UIWidget>().width, 0, 0);
			transform.parent.localPosition = closedPosition;
			isOpen = false;
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
			Clear();
		}

		// Update is called once per frame
		protected void Update()
		{
			// isOpen changes only after the tween stops, so it still reads false while the menu is
			// opening.
			if (anim != null && anim.state != GoTweenState.Running)
			{
				if (isOpen)
				{
					isOpen = false;
					for (int i = 0; i < transform.childCount; i++)
					{
						transform.GetChild(i).gameObject.SetActive(false);
					}
				}
				else
				{
					isOpen = true;
				}
				
				anim = null;
			}

		}

		protected void Open()
		{
			if (!isOpen && anim == null)
			{
				anim = transform.parent.localPositionTo(0.25f, openPosition);
				anim.easeType = GoEaseType.CubicIn;
				Go.addTween(anim);

				if(usesRestOfScreenCollider)
				{
					restOfScreenCollider.enabled = true;
				}
			}
		}

		public void Close()
		{
			if (isOpen && anim == null)
			{
				// Only x is animated; y and z stay where they are.
				var vec = new Vector3(closedPosition.x, transform.parent.localPosition.y, transform.parent.localPosition.z);
				anim = transform.parent.localPositionTo(0.25f, vec);
				anim.easeType = GoEaseType.CubicIn;
				anim.setOnCompleteHandler((c1) =>
				{
					// At the end the parent snaps to the full closed position.
					transform.parent.localPosition = closedPosition;
				});
				Go.addTween(anim);

				if(usesRestOfScreenCollider)
				{
					restOfScreenCollider.enabled = false;
				}
			}
		}

		protected void OnDragStart()
		{
			dragCheck = new Vector2();
		}

		protected void OnDrag(Vector2 delta)
		{
			float distance = 100;
			dragCheck += delta;
			// The drag totals since OnDragStart are checked: x above 100 with y below 25 runs the
			// first onClick delegate of the close button. The y total keeps its sign.
			if (dragCheck.x > distance && dragCheck.y < (distance / 4))
			{
				closeButton.onClick.First().Execute();
			}
		}

		protected void Clear()
		{
		}
	}
}
