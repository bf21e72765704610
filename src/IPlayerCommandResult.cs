/*
 * Declares a command result: settable sub-commands, plus flags for whether its visuals disable
 * input and may run in parallel.
 */
using System.Collections.Generic;

namespace RalveZa {
    public interface IPlayerCommandResult {
        List<IPlayerCommand> subCommands { get; set; }
        bool visualsDisableInput { get; }
        bool visualsCanRunInParallel { get; }
    }
}
