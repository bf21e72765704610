/*
 * Signal command binder that creates MonoBehaviourCommand subclasses as components on one shared
 * container GameObject and injects them. Once such a command is released without retain, the
 * binder removes it from its active list or advances its sequence, then destroys the component.
 * Other command types fall back to the base binder.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;
using strange.extensions.command.api;

namespace RalveZa
{
  public class MonoBehaviourSignalCommandBinder : SignalCommandBinder
  {
    private GameObject cmdContainer;

    public MonoBehaviourSignalCommandBinder() : base()
    {
      // Pooling would hand back components that ReleaseCommand has already destroyed.
      this.usePooling = false; // careful to not set to true

      cmdContainer = new GameObject("MonoBehaviourCommandsContainer");
    }

    protected override ICommand getCommand(Type type)
    {
      if (typeof(MonoBehaviourCommand).IsAssignableFrom(type))
      {
        MonoBehaviourCommand newCmd = (MonoBehaviourCommand) cmdContainer.AddComponent(type);
        injectionBinder.injector.Inject(newCmd);

        return newCmd;
      }

      return base.getCommand(type);
    }

    public override void ReleaseCommand(ICommand command)
    {
      if (command.retain == false)
      {
        // Remove from Active Commands List
        if (activeCommands.Contains(command))
          activeCommands.Remove(command);

        // Continue Sequence
        else if (activeSequences.ContainsKey(command))
        {
          ICommandBinding binding = activeSequences[command];
          object data = command.data;
          activeSequences.Remove(command);
          // The released step's data is passed on and the step at sequenceId + 1 starts, so
          // releasing step 0 runs step 1.
          next(binding, data, command.sequenceId + 1);
        }

        // Destroy component if MonoBehaviour Command
        if (command is MonoBehaviourCommand)
          GameObject.Destroy(command as MonoBehaviourCommand);
      }
    }

  }

}
