/*
 * Turns a text turn record back into player command objects. Commands are separated by '#', and
 * each takes the form [name,p1,p2,...]; the name selects a switch case that reads the comma-split
 * parameters by position. Move-or-act commands share a leading block of selected unit uid, path
 * length, path uids and a CEO-deploy flag. CreateMoveOrActCommand reads that block and reports the
 * index where the command's own parameters begin. Each command object is passed through the match
 * injector before Init.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using strange.extensions.injector.api;

namespace RalveZa
{
    public class StringPlayerCommandDeserializer : IPlayerCommandDeserializer<string>
    {
        /// <summary>
        /// Must be set by injection before any command is built, because CreatePlayerCommand uses
        /// its injector.
        /// </summary>
        [Inject(GameSceneInjection.MATCH_INJECTION_BINDER)]
        public ICrossContextInjectionBinder injectionBinder { get; set; }

        public List<IPlayerCommand> DeserializeCommandList(string serializedCommandList)
        {
            // Null or empty input gives an empty list instead of one failed command.
            if (string.IsNullOrEmpty(serializedCommandList))
            {
	            return new List<IPlayerCommand>();
            }
			List<IPlayerCommand> deserializedCommands = new List<IPlayerCommand>();
			string[] command_split = serializedCommandList.Split('#');
			foreach (string serializedCmd in command_split)
			{
				IPlayerCommand deserializedCommand = DeserializeCommand(serializedCmd);
				// Pieces with an unknown or unmatched name come back null and are dropped, so the
				// result can hold fewer commands than there were '#' pieces.
				if (deserializedCommand != null)
				{
					deserializedCommands.Add(deserializedCommand);
				}
			}
	        return deserializedCommands;
        }

        public IPlayerCommand DeserializeCommand(string serializedCommand)
        {
	        IPlayerCommand retInstance = null;
	        // The name is taken lazily up to the first comma, and the parameters are everything up
	        // to the closing bracket. Text that does not match leaves both groups empty, so it
	        // reaches the default case.
	        Match match = Regex.Match(serializedCommand, @"^\[(?<name>[a-z,A-Z]*?),(?<parameters>.*)\]$");
	        string name = match.Groups["name"].Value;
	        // '[end,]' gives one empty parameter. A trailing comma, as in attack, adds an empty
	        // last entry that the positional reads never use.
	        string[] parameters = match.Groups["parameters"].Value.Split(',');


	        switch (name)
			{
				//wait,selectedUnitUid,pathUidLenght,pathUids
				case "wait":
					int waitIdx;
					WaitUnitPlayerCommand waitCmd = CreateMoveOrActCommand<WaitUnitPlayerCommand, WaitUnitPlayerCommandResult>(parameters, out waitIdx);
					retInstance = waitCmd.Init();
					break;

				//attack,selectedUnitUid,pathUids,targetUnitUids
				case "attack":
					int attackIdx;
					AttackUnitPlayerCommand attackCmd = CreateMoveOrActCommand<AttackUnitPlayerCommand, AttackUnitCommandResult>(parameters, out attackIdx);
					// After the shared block, attack reads the component id, the target tile uid,
					// a target count, and then that many unit uids, the same order the serializer
					// writes.
					string attackUid = parameters[attackIdx++];
					int tileUid = int.Parse(parameters[attackIdx++]);
					int targetUnitCount = int.Parse(parameters[attackIdx++]);
					List<int> targetUnitUids = new List<int>();
					for (int i = 0; i < targetUnitCount; i++)
					{
						targetUnitUids.Add(int.Parse(parameters[attackIdx++]));
					}
					retInstance = attackCmd.Init(targetUnitUids, tileUid, attackUid);
					break;

				//load,selectedUnitUid,pathUids,loaderUid
				case "load":
					int loadIdx;
					LoadUnitPlayerCommand loadCmd = CreateMoveOrActCommand<LoadUnitPlayerCommand, LoadUnitCommandResult>(parameters, out loadIdx);
					// For '[load,5,0,False,9]' the shared block ends at index 3, so the loader uid
					// is 9.
					int loaderUid = int.Parse(parameters[loadIdx]);
					retInstance = loadCmd.Init(loaderUid);
					break;

				//unload,selectedUnitUid,pathUids,unloadUid,locationUid
				case "unload":
					int unloadIdx;
					UnloadUnitPlayerCommand unloadCmd = CreateMoveOrActCommand<UnloadUnitPlayerCommand, UnloadUnitCommandResult>(parameters, out unloadIdx);
					int unloadUid = int.Parse(parameters[unloadIdx++]);
					int deployTileUid = int.Parse(parameters[unloadIdx]);
					retInstance = unloadCmd.Init(unloadUid, deployTileUid);
					break;

				//create,UnitVoId,unitSkinId,tileSelectedUid,isNewlyDeploying
				case "create":
					// Create has no movement block, so its fields sit at fixed indices 0 to 3.
					// bool.Parse reads the 'True' or 'False' text that the serializer writes.
					string createVoId = parameters[0];
					string createSkinId = parameters[1];
					int createTileUid = int.Parse(parameters[2]);
					bool createNewlyDeploying = bool.Parse(parameters[3]);
					retInstance = CreatePlayerCommand<CreateUnitPlayerCommand>().Init(createVoId, createSkinId, createTileUid, createNewlyDeploying);
					break;

				//end,
				case "end":
					retInstance = CreatePlayerCommand<EndTurnPlayerCommand>();
					break;

				//gameover,winnerPlayerId,gameOverReason
				case "gameover":
					string winnerPlayerId = parameters[0];
					int gameOverReasonInt = int.Parse(parameters[1]);
					// The reason arrives as the enum's integer value and is cast back.
					GameOverReason gameOverReason = (GameOverReason)gameOverReasonInt;

					retInstance = CreatePlayerCommand<GameOverPlayerCommand>().Init(winnerPlayerId, gameOverReason);
					break;

				//affect,selectedUnitUid,pathUids,targetTileUid,affectComponentId
				case "affect":
					int affectIdx;
					AffectUnitPlayerCommand affectCmd = CreateMoveOrActCommand<AffectUnitPlayerCommand, AffectUnitCommandResult>(parameters, out affectIdx);
					int targetTileUid = int.Parse(parameters[affectIdx++]);
					string affectComponentId = parameters[affectIdx];
					retInstance = affectCmd.Init(targetTileUid, affectComponentId);
					break;

				//genfunds,selectedUnitUid,pathUids,generatorCompId
				case "genfunds":
					int genIdx;
					FundsGeneratorUnitPlayerCommand genCmd = CreateMoveOrActCommand<FundsGeneratorUnitPlayerCommand, FundsGeneratorCommandResult>(parameters, out genIdx);
					string generatorCompId = parameters[genIdx];
					retInstance = genCmd.Init(generatorCompId);
					break;

				default:
					// The message shows the raw text, the parsed name, the parameter count and
					// each parameter between bars. The command stays null.
					string error = "Could not deserialize '" + serializedCommand + "("+ name + "[" + parameters.Length + "|";
					foreach (string cmdParam in parameters)
					{
						error += cmdParam + "|";
					}
					error += "])'";
					Logger.Error(error);
					break;
	        }

	        return retInstance;
        }

		/// <summary>
		/// Reads the shared block from index 0. Parameters 7,2,10,11,False,9 give unit 7, path
		/// [10,11], isCeoDeploy false, and finalIndex 5, which points at 9. A path length of 0
		/// leaves pathUids null instead of an empty list. Text that will not parse makes int.Parse
		/// or bool.Parse throw, and a short parameter array throws on indexing; neither is caught
		/// here or by the callers.
		/// </summary>
		private TCmd CreateMoveOrActCommand<TCmd, T>(string[] parameters, out int finalIndex) where TCmd : MoveOrActUnitPlayerCommand<T> , new() where T : MoveOrActCommandResult , new()
		{
			TCmd retInstance = CreatePlayerCommand<TCmd>();
			finalIndex = 0;
			int selectedUnitUid = int.Parse(parameters[finalIndex++]);
			int pathLength = int.Parse(parameters[finalIndex++]);
			List<int> pathUids = null;
			if (pathLength > 0)
			{
				pathUids = new List<int>();
				for (int i = 0; i < pathLength; i++)
				{
					pathUids.Add(int.Parse(parameters[finalIndex++]));
				}
			}
			bool isCeoDeploy = bool.Parse(parameters[finalIndex++]);
			retInstance.InitMovement(selectedUnitUid, pathUids, isCeoDeploy);
			return retInstance;
		}

		protected T CreatePlayerCommand<T>() where T : IPlayerCommand, new()
		{
			// Injects into a new instance and returns it cast back to T.
			return (T)injectionBinder.injector.Inject(new T());
		}
	}
}
