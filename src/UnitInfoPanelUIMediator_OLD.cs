/*
 * Runs the more-info variant of the unit panel. ShowMoreInfoUnitSignal animates it in once, and
 * SetUnitMoreInfoSignal fills it with a unit while keeping the 3D avatar hidden. Listeners are
 * registered through ListenerMediator's RegisterListener, and OnRegister starts with the panel
 * cleared and hidden.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class UnitInfoPanelUIMediator_OLD : ListenerMediator
	{
		[Inject]
		public UnitInfoPanelView_OLD view { get; set; }

		[Inject]
		public ShowMoreInfoUnitSignal showMoreInfoUnitSignal { get; set; }

		[Inject]
		public SetUnitMoreInfoSignal unitMoreInfoSignal { get; set; }

		[Inject]
		public IAttachmentFactory attachmentFactory { get; set; }

		private bool hadShownUnitInfo = false;

		public override void OnRegister()
		{
			base.OnRegister();
			hadShownUnitInfo = false;
			view.Clear();
			view.HideUnitInfo();
			// hadShownUnitInfo is false at this point, so this only clears again and does not
			// animate out.
			RemoveUnitInfo();
		}

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			base.RegisterListener(showMoreInfoUnitSignal, OnShowMoreInfo);
			base.RegisterListener<UnitModel>(unitMoreInfoSignal, OnSetMoreInfo);
		}

		private void OnShowMoreInfo()
		{
			if (!hadShownUnitInfo)
			{
				view.AnimateInUnitInfo();
			}
			hadShownUnitInfo = true;
		}

		private void OnSetMoreInfo(UnitModel unit)
		{
			view.UpdateUnitInfo(unit);
			// The avatar is deactivated after UpdateUnitInfo, which may have just activated it for
			// a new model.
			view.unitAvatar.gameObject.SetActive(false);
		}

		public void RemoveUnitInfo()
		{
			view.Clear();
			if (hadShownUnitInfo)
			{
				view.AnimateOutUnitInfo();
			}
			hadShownUnitInfo = false;
		}
	}
}
