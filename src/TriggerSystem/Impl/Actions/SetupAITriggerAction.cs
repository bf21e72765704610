/*
 * Trigger action that initialises the AI agent service with a list of turns and a difficulty. The
 * turns come from a comma-separated parameter, and the difficulty comes from the current match's
 * AI setting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RalveZa.TriggerSystem.Bridge;
using RalveZa.Spark;

namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "SetupAI",
		_name: "Setup AI",
		_category: "AI",
		_description: "Sets up the AI.",
		_summaryFormat: "Setup the AI with turn configuration ({0}).")]
	public class SetupAITriggerAction : TriggerAction
	{
		[Inject]
		public ISparkAgentService sparkAgentService { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, Key = "Turn configuration (-1: Never run AI, 0: Always runs AI on its turn, x(y,z,...): Do not run the AI on the given turns)")]
		string excludeTurnsString { get { return GetParamValue<string>(0); } }


		public override IEnumerator Execute()
		{
			// Splits on commas and parses each piece, so "2,5" gives [2, 5] and "-1" gives [-1].
			// An empty or non-numeric piece makes int.Parse throw, and this line does not catch
			// it.
			string[] turns = this.excludeTurnsString.Split(new char[] { ',' });
			List<int> excludeTurns = (from turn in turns select int.Parse(turn)).ToList();

			int difficulty = 0;
			MatchModel currentMatch = currentMatchService.currentMatch;
			string aiSettings = currentMatch.settings.ai;
			// Difficulty stays 0 when the setting is null or empty. It also stays 0 when parsing
			// fails, in which case only the exception message is logged.
			if (!string.IsNullOrEmpty(aiSettings))
			{
				try
				{
					difficulty = int.Parse(aiSettings);
				}
				catch (Exception ex)
				{
					Logger.Error(ex.Message);
				}
			}

			sparkAgentService.Init(excludeTurns, difficulty);
			yield break;
		}
	}
}
