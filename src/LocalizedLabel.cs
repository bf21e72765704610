/*
 * Keeps a UILabel's text under a sibling TurboLocalize component. SetLabel sets a key, forces a
 * localization pass and can format the result with arguments. The localizedText setter skips
 * lookup: it writes a raw value and disables TurboLocalize so it stops replacing that value. The
 * TurboLocalize reference is fetched on first use and cached, so either entry point works before
 * or after Awake.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa
{
	[ExecuteInEditMode]
	[RequireComponent(typeof(UILabel))]
	[RequireComponent(typeof(TurboLocalize))]
	public class LocalizedLabel : MonoBehaviour
	{
        public UILabel label;

        public Dictionary<string, Font> font = new Dictionary<string, Font>();

	    private TurboLocalize _turboLocalize;
        private string _localizedText;

        /// <summary>
        /// Looks up the sibling TurboLocalize on first access and caches it, so later calls skip
        /// GetComponent.
        /// </summary>
        protected TurboLocalize turboLocalize
        {
            get
            {
                if (_turboLocalize != null) return _turboLocalize;

                _turboLocalize = GetComponent<TurboLocalize>();
                return _turboLocalize;
            }
        }

        public string localizedText
        {
            get
            {
                return turboLocalize.localizedText;
            }
            set
            {
                // A label overrides the text in TurboLocalize by setting the text directly.
                turboLocalize.key = string.Empty;
                turboLocalize.value = value;

                // To avoid timing issues, disable the TurboLocalize component which 
                // would otherwise override the value set.
                turboLocalize.enabled = false;
            }
        }
		
		void Awake()
		{
            if (label == null)
            {
                label = GetComponent<UILabel>();
            }
		}

		/// <summary>
		/// A null key logs an error and leaves the label unchanged. When arguments are given, the
		/// localized text is used as a format string, e.g. "Level {0}" with 5 becomes "Level 5".
		/// </summary>
		public void SetLabel(string key, params object[] parameters)
		{
		    if (key == null)
		    {
                Logger.Error("key cannot be null!");
		        return;
		    }

			turboLocalize.key = key;

		    turboLocalize.OnLocalize();

		    if (parameters != null)
            {
			// A call with no extra arguments still reaches this line, because params supplies an
			// empty array rather than null. The localized text then passes through string.Format,
			// so any literal braces in it must be escaped.
			turboLocalize.value = string.Format(turboLocalize.localizedText, parameters);
            }
		}
	}
}
