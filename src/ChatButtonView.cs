/*
 * Holds the chat button's click source and sprite for ChatButtonMediator.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class ChatButtonView : View
    {
        public InputDetectable ChatInputDetectable;
        public UISprite chatButtonSprite;
    }
}
