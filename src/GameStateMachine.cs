/*
 * Two state machines, one generic over a blackboard type and one plain, that route every logging
 * hook of InjectedStateMachine to the game's Logger. Plain messages go to the STATE_MACHINE log
 * level, errors to Error, warnings to Warn and exceptions to Fatal. Each hook has an overload that
 * also passes a Unity object as context.
 */
using System;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.reflector.api;
using strange.extensions.implicitBind.api;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using strange.extensions.signal.api;


namespace RalveZa
{
  public class GameStateMachine<TStateDataType> : InjectedStateMachine<TStateDataType>
  {
    public GameStateMachine()
    {
    }

    /// <summary>
    /// Passes the machine's id and shared blackboard straight to the base constructor.
    /// </summary>
    public GameStateMachine(string id, TStateDataType data) : base(id, data)
    {
    }

    protected override void Log(object message)
    {
      // Only plain messages carry the STATE_MACHINE level; errors, warnings and exceptions use the
      // logger's severity methods instead.
      Logger.Log(message, GameLoggerLevel.STATE_MACHINE);
    }

    protected override void Log(object message, UnityEngine.Object context)
    {
      Logger.Log(message, context, GameLoggerLevel.STATE_MACHINE);
    }

    protected override void LogError(object message)
    {
      Logger.Error(message);
    }

    protected override void LogError(object message, UnityEngine.Object context)
    {
      Logger.Error(message, context);
    }

    protected override void LogException(System.Exception exception)
    {
      // Exceptions are reported through Fatal rather than Error.
      Logger.Fatal(exception);
    }

    protected override void LogException(System.Exception exception, UnityEngine.Object context)
    {
      Logger.Fatal(exception, context);
    }

    protected override void LogWarning(object message)
    {
      Logger.Warn(message);
    }

    protected override void LogWarning(object message, UnityEngine.Object context)
    {
      Logger.Warn(message, context);
    }
  }

  public class GameStateMachine : InjectedStateMachine
  {
    public GameStateMachine()
    {
    }

    /// <summary>
    /// The non-generic machine takes only an id, with no blackboard.
    /// </summary>
    public GameStateMachine(string id) : base(id)
    {
    }

    protected override void Log(object message)
    {
      Logger.Log(message, GameLoggerLevel.STATE_MACHINE);
    }

    protected override void Log(object message, UnityEngine.Object context)
    {
      Logger.Log(message, context, GameLoggerLevel.STATE_MACHINE);
    }

    protected override void LogError(object message)
    {
      Logger.Error(message);
    }

    protected override void LogError(object message, UnityEngine.Object context)
    {
      Logger.Error(message, context);
    }

    protected override void LogException(System.Exception exception)
    {
      Logger.Fatal(exception);
    }

    protected override void LogException(System.Exception exception, UnityEngine.Object context)
    {
      Logger.Fatal(exception, context);
    }

    protected override void LogWarning(object message)
    {
      Logger.Warn(message);
    }

    protected override void LogWarning(object message, UnityEngine.Object context)
    {
      Logger.Warn(message, context);
    }
  }

}
