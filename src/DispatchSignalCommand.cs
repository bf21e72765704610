/*
 * Commands that dispatch an injected signal when executed, one form with no argument and one
 * passing an injected parameter of the signal's type.
 */
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class DispatchSignalCommand<T> : Command where T : Signal
    {
        [Inject]
        public T signal { get; set; }

        public override void Execute()
        {
            this.signal.Dispatch();
        }
    }

    public class DispatchSignalCommand<TSignal, TParam> : Command where TSignal : Signal<TParam>
    {
        [Inject]
        public TSignal signal { get; set; }

        [Inject]
        public TParam signalParam { get; set; }

        public override void Execute()
        {
            // The parameter is resolved by injection before Execute, not supplied by the caller.
            this.signal.Dispatch(signalParam);
        }
    }
}
