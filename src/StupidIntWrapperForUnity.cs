/*
 * Holds one int, set only by its constructor.
 */
namespace RalveZa {
	public class StupidIntWrapperForUnity {
        public StupidIntWrapperForUnity(int i){
            value = i;
        }

        public int value
        {
            get;
            private set;
        }
	}
}
