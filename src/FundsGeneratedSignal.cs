/*
 * Typed StrangeIoC signal whose listeners receive one FundsGeneratorCommandResult per dispatch.
 */
using strange.extensions.signal.impl;

namespace RalveZa {
    public class FundsGeneratedSignal : Signal<FundsGeneratorCommandResult> { }
}
