/*
 * StrangeIoC signals taking zero to three arguments followed by an AsyncSignals<R> that holds
 * success, fail and timeout signals.
 */
using strange.extensions.signal.impl;

namespace  RalveZa{
	public class AsyncSignal<R> : Signal<AsyncSignals<R>>{}

	public class AsyncSignal<T,R> : Signal<T, AsyncSignals<R>>{}

	public class AsyncSignal<T,U,R> : Signal<T,U, AsyncSignals<R>>{}

	public class AsyncSignal<T,U,V,R> : Signal<T,U,V, AsyncSignals<R>>{}
}
