/*
 * Declares trigger data: a versioned keyed provider of trigger collections that lists trigger ids
 * by TriggerType and gets script infos from match settings, plus an exception for catalog errors.
 */
using System;
using System.Collections.Generic;
using RalveZa;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa
{
    /// <summary>
    /// Carries only a message, passed straight to the base Exception.
    /// </summary>
    public class TriggerCatalogException : Exception
    {

        public TriggerCatalogException(string message)
            : base(message)
        {

        }

    }

    public interface ITriggerDataProvider : IVersionedKeyedGameDataProvider<SwfTriggerCollectionVO>
    {
        List<string> GetTriggersOfType(TriggerType triggerType);

        List<TriggerScriptInfo> GetTriggerFromMatch(MatchSettingsVO settings);
    }
}
