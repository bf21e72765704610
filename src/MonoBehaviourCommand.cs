/*
 * Command that lives as a Unity component so its work can run as a coroutine across frames.
 * Execute retains the command and starts ExecuteCoroutine, which subclasses must override. The
 * command stays retained until Release is called, which hands it back to the command binder; Fail
 * asks the binder to stop it instead, and Cancel only sets a flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;

namespace RalveZa
{
  public class MonoBehaviourCommand : MonoBehaviour, ICommand
  {
    #region ICommand implementation

    [Inject]
    public ICommandBinder commandBinder { get; set; }
    [Inject]
    public IInjectionBinder injectionBinder { get; set; }
    
    private bool _retain;
    public bool retain { get { return _retain; } set { _retain = value; } }
    public object data { get; set; }
    public bool cancelled { get; set; }
    public bool IsClean { get; set; }
    public int sequenceId { get; set; }

    public MonoBehaviourCommand ()
    {
      IsClean = false;
    }

    // Execute Method
    public virtual void Execute()
    {
      // Retained before the coroutine starts so the binder does not treat the command as finished
      // when Execute returns while the coroutine is still running.
      Retain();
      StartCoroutine(ExecuteCoroutine());
    }
    protected virtual IEnumerator ExecuteCoroutine()
    {
      throw new CommandException("You must override the Execute method in every Command", CommandExceptionType.EXECUTE_OVERRIDE);
    }

    // End Command
    public virtual void Release()
    {
      retain = false;

      if (commandBinder != null) {
        commandBinder.ReleaseCommand(this);
      }
    }

    // Command Pooling
    public virtual void Retain()
    {
      retain = true;
    }

    public virtual void Restore()
    {
      // Strips injected properties and marks the command clean so it can be handed out again.
      injectionBinder.injector.Uninject(this);
      IsClean = true;
    }

    public virtual void Fail()
    {
      if (commandBinder != null) {
        commandBinder.Stop(this);
      }
    }

    public void Cancel()
    {
      cancelled = true;
    }
    #endregion

  }
}
