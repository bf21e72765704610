/*
 * Lists the chat message keys players can pick; keys starting with CHAT_EMOTICON are shown as
 * images by ChatBubbleView.
 */
using UnityEngine;

namespace RalveZa
{
    public class ChatOptions
    {
        public string[] options = {
            "CHAT_THANKS",
            "CHAT_WELLPLAYED",
            "CHAT_GREETINGS",
            "CHAT_SORRY",
            "CHAT_OOPS",
            "CHAT_THREAT",
            "CHAT_EMOTICON_CRYING",
            "CHAT_EMOTICON_DEVIL",
            "CHAT_EMOTICON_POOP"
        };
    }
}
