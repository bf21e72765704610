/*
 * Holds the game-over result label; Init has an empty body.
 */
using strange.extensions.mediation.impl;
using RalveZa;

namespace RalveZa
{
    public class GameOverView : View
    {
        public UILabel resultLabel;

        internal void Init()
        {
            
        }
    }
}
