/*
 * Trigger action that restricts input to one UI object found by its Unity tag. Execute looks up an
 * object with the tag, and warns and ends if none is found. Otherwise it installs an input filter
 * on the input service, yields frame by frame while waitingForUI is true, and then clears the
 * filter.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "HighlightUI", "Highlight UI", "UI", "Highlights a UI.", "Highlights the UI with tag ({0})." )]
	public class HighlightUIAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IInputService inputService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "UI tag" )]
		private string uiTag
		{
			get{ return GetParamValue<string>( 0 ); }
		}
        #endregion //Params

        #region privates
        private bool waitingForUI;
        private GameObject uiGO;
        #endregion

        public override IEnumerator Execute()
        {
            waitingForUI = true;
            // The found object is kept in a field so that InputFilter, which the input service
            // calls later, can compare against it.
            uiGO = GameObject.FindGameObjectWithTag(uiTag);

            if (uiGO == null)
            {
                Logger.Warn("HighlightUI couldn't find UI with tag: " + uiTag);
                yield break;
            }
            
            inputService.SetInputFilter(InputFilter);

            while (waitingForUI)
                yield return null;

            inputService.ClearCurrentFilter();
        }		

		/// <summary>
		/// Returns false only for the object found by tag and true for any other object, null
		/// included.
		/// </summary>
		private bool InputFilter( GameObject go )
		{
            if (go == uiGO)
                return false;

            return true;
		}
	}
}
