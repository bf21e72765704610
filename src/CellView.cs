/*
 * Two base classes for clickable cells: one has a parameterless Init and the other takes typed
 * data. Each hooks cellInput's click signal in Start, unhooks it in OnDestroy, and forwards clicks
 * through Select to OnSelectedAction.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

namespace RalveZa
{
	public abstract class CellView : View
	{
		public InputDetectable cellInput;

		public System.Action OnSelectedAction;

		public abstract void Init();

		/// <summary>
		/// cellInput is used without a null check, so it must be assigned in the prefab.
		/// </summary>
		protected override void Start() 
		{
			base.Start();

			cellInput.inputClickSignal.AddListener(OnCellClicked);
		}

		protected override void OnDestroy()
		{
			cellInput.inputClickSignal.RemoveListener(OnCellClicked);

			base.OnDestroy();
		}

		public void OnCellClicked(InputDetectable inputDetectable)
		{
			Select();
		}

		public void Select()
		{
			// With no action set, clicks are ignored.
			if (OnSelectedAction != null)
			{
				OnSelectedAction();
			}
		}
	}

	public abstract class CellView<TData> : View
	{
		public InputDetectable cellInput;

		public System.Action OnSelectedAction;

		public abstract void Init(TData data);

		protected override void Start() 
		{
			base.Start();

			cellInput.inputClickSignal.AddListener(OnCellClicked);
		}

		protected override void OnDestroy()
		{
			cellInput.inputClickSignal.RemoveListener(OnCellClicked);

			base.OnDestroy();
		}

		public void OnCellClicked(InputDetectable inputDetectable)
		{
			Select();
		}

		public void Select()
		{
			if (OnSelectedAction != null)
			{
				OnSelectedAction();
			}
		}
	}
}
