/*
 * StrangeIoC signal carrying a string followed by a payload of TDataType.
 */
using strange.extensions.signal.impl;

namespace  RalveZa{
	public class AsyncFailSignal<TDataType> : Signal<string, TDataType>{}
}
