/*
 * Receives the context and its root object through the framework's context keys, but its Execute
 * does no work.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace RalveZa
{
    public class StartUISceneCommand : Command
    {
        [Inject(ContextKeys.CONTEXT)]
        public IContext context { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        public StartUISceneCommand()
        {
        }

        public override void Execute()
        {

        }
    }
}
