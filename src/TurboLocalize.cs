/*
 * Fills a widget from a localization key. OnLocalize looks up the key, substitutes parameter keys,
 * and assigns the result to value. The value setter writes it into a UILabel, or into its
 * UIInput's default text, or into a UISprite. Localization runs once, from OnEnable or Start,
 * whichever comes first, and again only when OnLocalize is called. For Korean, labels also get a
 * built-in fallback font, recorded per language in the LocalizedLabel's font map.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

namespace RalveZa
{
    [RequireComponent(typeof(UIWidget))]
    [ExecuteInEditMode]
	/// <summary>
	/// Localizes the text of a label or the sprite name of a sprite on the same object.
	/// </summary>
	public class TurboLocalize : MonoBehaviour
	{
		public string key;
		public string[] parameters;

        public LocalizedLabel localizedLabel;

        public string localizedText;

		private bool isLocalized;

        /// <summary>
        /// Always true here, so a label receives the value even when that value is not itself a
        /// dictionary key.
        /// </summary>
        private bool forceLocalizeTextEvenIfKeyDoesNotExist = true;

        public string value
        {
            set
            {
                localizedText = value;

                // A null or empty value is still stored in localizedText but leaves the widget
                // unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    UIWidget widget = GetComponent<UIWidget>();

                    UILabel label = widget as UILabel;
                    UISprite sprite = widget as UISprite;

                    if (label != null)
                    {// LABEL
                        // check label if it is a part of input
                        if (localizedLabel == null)
                        {
                            localizedLabel = GetComponent<LocalizedLabel>();
                        }
                        UIInput input = (label != null) ? NGUITools.FindInParents<UIInput>(label.gameObject) : null;

                        // A label that serves as a UIInput's own label gets the text as the
                        // input's default text, not as label text.
                        if (input != null && input.label == label)
                        {
                            input.defaultText = value;
                        }
                        else if (forceLocalizeTextEvenIfKeyDoesNotExist || Localization.dictionary.ContainsKey(value))
                        {
                            label.text = value;
                        }

                        // set the font
                        if (localizedLabel != null && localizedLabel.font == null)
                        {
                            localizedLabel.font = new Dictionary<string, Font>();
                        }

                        // The font for the current language is recorded once per language; for any
                        // language other than ko, the stored entry is null.
                        if (localizedLabel != null && !localizedLabel.font.ContainsKey(Localization.language))
                        {
                            localizedLabel.font.Add(Localization.language, LocalizedFont());
                        }

                        // get the font, and set if found and able
                        UILabel targetLabel = GetComponent<UILabel>();

                        if (targetLabel != null && LocalizedFont() != null)
                        {
                            targetLabel.trueTypeFont = LocalizedFont();
                        }
                    }
                    else if (sprite != null)
                    {
                        UIButton button = NGUITools.FindInParents<UIButton>(sprite.gameObject);

                        // When the sprite is a parent button's tween target, the button's normal
                        // sprite changes too, so that the button's own state changes keep the
                        // localized sprite. MakePixelPerfect then resizes the sprite to its new
                        // native size.
                        if (button != null && button.tweenTarget == sprite.gameObject)
                        {
                            button.normalSprite = value;
                        }

                        sprite.spriteName = value;

                        sprite.MakePixelPerfect();
                    }
                }
            }
        }
		
		/// <summary>
		/// Localize the widget on enable, but only if it has not been localized yet.
		/// </summary>

		void OnEnable ()
        {
			if (!isLocalized) OnLocalize();
        }

		/// <summary>
		/// Localize the widget on start.
		/// </summary>

		void Start ()
        {
			if (!isLocalized) OnLocalize();
        }
		
		/// <summary>
		/// Localize the widget.
		/// </summary>
		
		public void OnLocalize ()
		{
			// The widget is marked localized before the readiness check. So if localization is not
			// loaded yet, OnEnable and Start will not retry, and OnLocalize has to be called
			// again.
			isLocalized = true;

            if (!Localization.localizationHasBeenSet || Localization.dictionary == null || Localization.dictionary.Values == null || Localization.dictionary.Values.Count == 0)
            {
               return;
            }

			// An empty key clears the label's text and skips the lookup below.
			if (string.IsNullOrEmpty(key))
			{
				UILabel lbl = GetComponent<UILabel>();

				if (lbl != null)
				{
					lbl.text = string.Empty;
				}
			}

			if (!string.IsNullOrEmpty(key))
			{
				if (parameters == null || parameters.Length == 0)
				{
					value = Localization.Get(key);
				}
				else
				{
					string text = Localization.Get(key);
					StringBuilder sb = new StringBuilder ();
					
					char [] paramArray = new char []{'{', '}'};
					// Splitting on braces drops them, and any piece that parses as an integer is
					// taken as a parameter index whose own key is localized. For example, Win {0}
					// coins becomes Win, then Get(parameters[0]), then coins. A piece that is
					// entirely a number counts as an index even outside braces.
					string [] splitArray = text.Split(paramArray);
					int paramNum;
					for (int i = 0; i < splitArray.Length; ++i)
					{
						if (int.TryParse(splitArray [i], out paramNum))
						{
                            sb.Append(Localization.Get(parameters[paramNum]));
                        }
                        else
                        {
							sb.Append(splitArray [i]);
						}

					}
					value = sb.ToString ();
				}
			}
		}

        public static Font LocalizedFont()
        {
            Font localizedFont = null;

            // Only ko gets a font; every other language returns null, which leaves the label's
            // current font in place.
            if (Localization.language == "ko")
            {
                localizedFont = (Font)Resources.GetBuiltinResource(typeof(Font), "DroidSansFallback.ttf");
            }

            return localizedFont;
        }
    }

}
