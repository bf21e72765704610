/*
 * Holds the chat panel's scene references: the container, bubble prefab and grid, the two player
 * bubbles, and a currentMessage string that GetMessage returns as is.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa {
    public class ChatWindowView : View {
        public GameObject container;
        public GameObject chatbubblePrefab;
        public UIGrid bubbleGrid;
        public ChatBubbleView p1Bubble;
        public ChatBubbleView p2Bubble;
        
        public string currentMessage;

        public string GetMessage() {
            return currentMessage;
        }

        public void SetMessage(string message) {
        }
    }
}
