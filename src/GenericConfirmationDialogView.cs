using UnityEngine;
using System;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The dialog prefab the message service instantiates: a title, a body and either an Ok
	/// button or Yes and No buttons. The first answer is passed on and the dialog closes itself.
	/// </summary>
	public class GenericConfirmationDialogView : View
	{
		public LocalizedLabel titleLabel;
		public LocalizedLabel bodyLabel;
		public InputDetectable okButton;
		public InputDetectable yesButton;
		public InputDetectable noButton;

		private Action<DialogResult> callback;
		private bool answered;

		/// <summary>
		/// title and text are localization keys; an empty one hides its label.
		/// </summary>
		public void Init(string title, string text, Action<DialogResult> callback = null, DialogType dialogType = DialogType.YesNo)
		{
			this.callback = callback;
			answered = false;

			SetText(titleLabel, title);
			SetText(bodyLabel, text);

			okButton.gameObject.SetActive(dialogType == DialogType.Ok);
			yesButton.gameObject.SetActive(dialogType == DialogType.YesNo);
			noButton.gameObject.SetActive(dialogType == DialogType.YesNo);
		}

		protected override void Start()
		{
			base.Start();

			okButton.inputClickSignal.AddListener(OnOkClicked);
			yesButton.inputClickSignal.AddListener(OnYesClicked);
			noButton.inputClickSignal.AddListener(OnNoClicked);
		}

		protected override void OnDestroy()
		{
			okButton.inputClickSignal.RemoveListener(OnOkClicked);
			yesButton.inputClickSignal.RemoveListener(OnYesClicked);
			noButton.inputClickSignal.RemoveListener(OnNoClicked);

			base.OnDestroy();
		}

		/// <summary>
		/// Only the first answer counts, so a double tap cannot call back twice.
		/// </summary>
		public void Close(DialogResult result)
		{
			if (answered)
			{
				return;
			}
			answered = true;

			if (callback != null)
			{
				callback(result);
			}

			Destroy(gameObject);
		}

		private void OnOkClicked(InputDetectable input)
		{
			Close(DialogResult.Ok);
		}

		private void OnYesClicked(InputDetectable input)
		{
			Close(DialogResult.Yes);
		}

		private void OnNoClicked(InputDetectable input)
		{
			Close(DialogResult.No);
		}

		private static void SetText(LocalizedLabel label, string key)
		{
			label.gameObject.SetActive(!string.IsNullOrEmpty(key));

			if (!string.IsNullOrEmpty(key))
			{
				label.SetLabel(key);
			}
		}
	}
}
