/*
 * Shows one chat message key either as an emoticon image or as localized text, and keeps the key
 * for GetMessage.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class ChatBubbleView : View
    {
        public UILabel messageLabel;
        public UITexture emoticon;

        public InputDetectable inputDetectable;

        string currentMessage = string.Empty;

        public void SetMessage(string key)
        {
            currentMessage = key;
            
            if(key.StartsWith("CHAT_EMOTICON"))
            {
                // For example, CHAT_EMOTICON_DEVIL becomes devil, which loads the texture
                // UI/chat/devil from Resources while the text label is hidden.
                string texName = key.Replace("CHAT_EMOTICON_", string.Empty).ToLower();

                messageLabel.gameObject.SetActive(false);
                emoticon.gameObject.SetActive(true);
                emoticon.mainTexture = UnityEngine.Resources.Load<UnityEngine.Texture2D>("UI/chat/" + texName);
            }
            else
            {
                messageLabel.gameObject.SetActive(true);
                messageLabel.GetComponent<LocalizedLabel>().SetLabel(key);
                emoticon.gameObject.SetActive(false);
            }
            
        }

        public void SetSelected(bool selected)
        {
            // Scale tweening runs only while selected, and only if a TweenScale component is
            // present.
            TweenScale tweenScale = gameObject.GetComponent<TweenScale>();
            if(tweenScale != null)
            {
                tweenScale.enabled = selected;
            }
        }

        /// <summary>
        /// Returns the raw key as passed in, not the localized text.
        /// </summary>
        public string GetMessage()
        {
            return currentMessage;
        }
    }
}
