/*
 * Lets a match cell be dragged to shrink its widget height. Drag movement moves the height between
 * its original value and X_OFFSET less than that, and on release the height tweens over 0.2
 * seconds to whichever end is nearer. Awake captures the original height, and OnEnable restores it
 * and recomputes the collapsed target. OnDragDropStart seeds the fractional height that the moves
 * accumulate into.
 */
using UnityEngine;

namespace RalveZa
{
    public class MatchCellDragDropItem : UIDragDropItem {
         
        private static float X_OFFSET = 138;

        public MatchCellView cellView;

        public Transform draggingPrefab;
        public Transform activatedObject;


        public UIWidget cachedWidget;

        private int origHeight;
        private int finalHeight;

        /// <summary>
        /// Tracks the height as a float so small drag deltas add up instead of being lost when the
        /// widget's integer height truncates them.
        /// </summary>
        private float floatHeight;

        private bool isChangingSize;

        protected void Awake () {

            cachedWidget = GetComponent<UIWidget>();
            origHeight = cachedWidget.height;
        }

        protected virtual void OnEnable () {
            cachedWidget.height = origHeight;
            
            // Collapsed height; for example, an original height of 300 gives 162.
            finalHeight = cachedWidget.height - (int)X_OFFSET;


            cachedWidget.hideIfOffScreen = false;
        }

        protected override void OnDragDropStart()
        {
            base.OnDragDropStart();

            floatHeight = cachedWidget.height;

        }

        protected override void Update()
        {
            base.Update();
            
        }

        protected override void OnDragDropRelease (GameObject surface) {
            

            base.OnDragDropRelease(surface);

            // Snaps back open when the cell has shrunk by less than half of X_OFFSET. With
            // origHeight 300, a height of 250 (shrunk by 50, under 69) returns to 300, while 220
            // (shrunk by 80) goes to 162.
            if(origHeight - cachedWidget.height < X_OFFSET/2.0f) {
                var restoreTween = GameObjectUtil.GetAndAddIfMissingComponent<TweenHeight>(gameObject);
                restoreTween.duration = 0.2f;
                restoreTween.from = cachedWidget.height;
                restoreTween.to = origHeight;
                restoreTween.method = UITweener.Method.Linear;
                restoreTween.ResetToBeginning();
                restoreTween.PlayForward();
            }
            else {
                var restoreTween = GameObjectUtil.GetAndAddIfMissingComponent<TweenHeight>(gameObject);
                restoreTween.duration = 0.2f;
                restoreTween.from = cachedWidget.height;
                restoreTween.to = finalHeight;
                restoreTween.method = UITweener.Method.Linear;
                restoreTween.ResetToBeginning();
                restoreTween.PlayForward();
            }

            
           
        }

        protected override void OnDragDropMove (Vector2 delta) {
            
            // A positive delta.y reduces the height. Results outside finalHeight..origHeight are
            // clamped to the nearer bound, which keeps floatHeight inside that range.
            if (floatHeight-delta.y < finalHeight)
            {
                cachedWidget.height = finalHeight;
                floatHeight = finalHeight;

                return;
            }

            if (floatHeight-delta.y > origHeight)
            {
                cachedWidget.height = origHeight;
                floatHeight = origHeight;

                return;
            }
         
            floatHeight = floatHeight - delta.y;
            cachedWidget.height = (int)floatHeight;

        }

		
	}
}
