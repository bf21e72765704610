/*
 * Wraps System.Random and records the bounds of every draw so that the generator can be copied. A
 * copy is rebuilt from the same seed and replays the recorded calls in order, which brings it to
 * the same point in the sequence. From then on the original and the copy return the same values
 * for the same calls. Replay time grows with the number of draws made so far.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
    public class CloneableRandom
    {
        
        private struct RandomEntry {
            public int minVal;
            public int maxVal;
        }
        
        public CloneableRandom()
        {
            Init((int) DateTime.Now.Ticks);
        }

        public CloneableRandom(int newSeed)
        {
            Init(newSeed);
        }
        public CloneableRandom(CloneableRandom otherRandom)
        {
            Init(otherRandom.seed);
            foreach (var entry in otherRandom.history)
            {
                // Replaying through Next also appends to the copy's own history, so a copy of this
                // copy replays the full sequence as well.
                Next(entry);
            }
        }

        public int seed { private set; get; }

        private List<RandomEntry> history;
        private System.Random rand;
        private void Init(int newSeed)
        {
            seed = newSeed;
            rand = new System.Random(seed);
            history = new List<RandomEntry>();
        }
        
        /// <summary>
        /// Inclusive min exclusive max
        /// </summary>
        public int Next(int min, int max)
        {
            history.Add(new RandomEntry(){maxVal = max,minVal = min});
            return rand.Next(min, max);
        }

        public int Next(int max)
        {
            // Example: Next(3) returns 0, 1 or 2.
            return Next(0, max);
        }
        
        private int Next(RandomEntry entry)
        {
            return Next(entry.minVal, entry.maxVal);
        }

        public CloneableRandom clone()
        {
            return new CloneableRandom(this);
        }





    }
}
