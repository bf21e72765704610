/*
 * Turns a turn's command list into text for StringPlayerCommandDeserializer to read back. The list
 * is first trimmed so it ends at a game over or at the last end-turn command. Each command is then
 * written as [name,params] and the commands are joined with '#'. Move-or-act commands share a
 * prefix from GetMoveOrActPart that ends in a comma, so each case appends its own fields right
 * after it. The field order in each case must match the positional reads in the deserializer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RalveZa
{
	public class StringPlayerCommandSerializer : IPlayerCommandSerializer<string>
	{

		public const string LATEST_VERSION_KEY = "turn_actions_version";
		public const int LATEST_VERSION_VALUE = 1;

		public string SerializeCommandList(List<IPlayerCommand> commandList)
		{
			List<IPlayerCommand> cmdListToSerialize = GetSerializableCommandList(commandList);
			string serialized = SerializeList(cmdListToSerialize);

			return serialized;
		}

		private List<IPlayerCommand> GetSerializableCommandList(List<IPlayerCommand> originalList)
		{
			// A null list gives an empty list and so an empty string; an empty list is returned as
			// it is.
			if (originalList == null)
			{
				return new List<IPlayerCommand>();
			}

			if (originalList.Count == 0)
			{
				return originalList;
			}

			// Works on a copy so the caller's list is never trimmed.
			List<IPlayerCommand> newList = new List<IPlayerCommand>(originalList);
			// Check for game over that's not the last command
			int gameOverCount = originalList.Count(c => c is GameOverPlayerCommand);
			// With exactly one game over, nothing is trimmed and no end-turn is needed, even if
			// commands follow it.
			if (gameOverCount > 1)
			{
				Logger.Warn("Found more than one game over commands! Ignoring all commands following the first game over command.");
				newList = newList.TakeUntil(c => c is GameOverPlayerCommand).ToList();
			}

			// Make sure we end on EndTurnCommand
			if (gameOverCount == 0)
			{
				// Without a game over, the list must contain an end-turn. [wait, end, create] is
				// cut to [wait, end], and a list with no end-turn becomes empty.
				int lastEndTurnIdx = newList.FindLastIndex(c => c is EndTurnPlayerCommand);
				if (lastEndTurnIdx == -1)
				{
					Logger.Error(string.Format("Could not find '{0}'! Abording serialization!", typeof(EndTurnPlayerCommand).Name));
					return new List<IPlayerCommand>();
				}

				// Comparing with the original count works here because the copy has not been
				// trimmed on this path.
				if (lastEndTurnIdx != originalList.Count - 1)
				{
					Logger.Warn(string.Format(
						"Attempt to serialize a list of commands that does NOT end with '{0}'. Ignoring all commands that follow the last known one at index {1}.",
						typeof(EndTurnPlayerCommand).Name, lastEndTurnIdx));
					newList = newList.GetRange(0, lastEndTurnIdx + 1);
				}
			}
			return newList;
		}

		private string SerializeList(List<IPlayerCommand> commandList)
		{
			var commandListBuilder = new StringBuilder();

			// '#' goes only between commands, so a single command produces no separator.
			for (int i = 0; i < commandList.Count; i++)
			{
				IPlayerCommand cmd = commandList[i];

				commandListBuilder.Append(SerializeCommand(cmd));
				if (i < commandList.Count - 1)
				{
					commandListBuilder.Append("#");
				}
			}

			return commandListBuilder.ToString();
		}

		public string SerializeCommand(IPlayerCommand serializedCommand)
		{
			if (serializedCommand is WaitUnitPlayerCommand)
			{
				string moveActPart = GetMoveOrActPart((WaitUnitPlayerCommand)serializedCommand);
				return "[wait," + moveActPart + "]";
			}
			if (serializedCommand is AttackUnitPlayerCommand)
			{
				AttackUnitPlayerCommand attackCmd = (AttackUnitPlayerCommand)serializedCommand;
				string moveActPart = GetMoveOrActPart(attackCmd);
				string targetUidsString = string.Empty;
				foreach (int targetUid in attackCmd.targetUnitUids)
				{
					targetUidsString += targetUid + ",";
				}
				int targetTileUid = attackCmd.targetTileUid;
				// The order is prefix, component id, target tile, target count, then each target
				// uid. The uid loop leaves a trailing comma, which the deserializer skips because
				// it reads exactly count uids.
				return "[attack," + moveActPart + attackCmd.attackComponentId + "," + targetTileUid + "," + attackCmd.targetUnitUids.Count + "," + targetUidsString + "]";
			}
			if (serializedCommand is LoadUnitPlayerCommand)
			{
				LoadUnitPlayerCommand loadCmd = (LoadUnitPlayerCommand)serializedCommand;
				string moveActPart = GetMoveOrActPart(loadCmd);
				return "[load," + moveActPart + loadCmd.loaderUnitUid + "]";
			}
			if (serializedCommand is UnloadUnitPlayerCommand)
			{
				UnloadUnitPlayerCommand unloadCmd = (UnloadUnitPlayerCommand)serializedCommand;
				string moveActPart = GetMoveOrActPart(unloadCmd);
				return "[unload," + moveActPart + unloadCmd.unloadedUnitUid + "," + unloadCmd.unloadLocationUid + "]";
			}
			if (serializedCommand is CreateUnitPlayerCommand)
			{
				CreateUnitPlayerCommand createCmd = (CreateUnitPlayerCommand)serializedCommand;
				// Bools are written through ToString as 'True' or 'False', which bool.Parse reads
				// back.
				return "[create," + createCmd.unitVoId + "," + createCmd.unitSkinId + "," + createCmd.tileSelectedUid + "," + createCmd.isNewlyDeploying + "]";
			}
			if (serializedCommand is EndTurnPlayerCommand)
			{
				// The comma after the name is required by the deserializer's pattern, even though
				// there are no parameters.
				return "[end,]";
			}
			if (serializedCommand is FundsGeneratorUnitPlayerCommand)
			{
				FundsGeneratorUnitPlayerCommand generatorCmd = (FundsGeneratorUnitPlayerCommand)serializedCommand;
				string moveActPart = GetMoveOrActPart(generatorCmd);
				return "[genfunds," + moveActPart + generatorCmd.generatorCompId + "]";
			}
			if (serializedCommand is GameOverPlayerCommand)
			{
				GameOverPlayerCommand gameOverCmd = (GameOverPlayerCommand)serializedCommand;
				// The reason is written as its integer value.
				return "[gameover," + gameOverCmd.winnerId + "," + (int)gameOverCmd.reason + "]";
			}
			if (serializedCommand is AffectUnitPlayerCommand)
			{
				AffectUnitPlayerCommand affectCmd = (AffectUnitPlayerCommand)serializedCommand;
				string moveActPart = GetMoveOrActPart(affectCmd);
				return "[affect," + moveActPart + affectCmd.targetTileUid + "," + affectCmd.affectComponentId + "]";
			}
			// A null return appended to the StringBuilder adds nothing, which leaves an empty
			// piece between separators.
			Logger.Error("Do not know how to serialize : " + serializedCommand);
			return null;
		}

		/// <summary>
		/// Writes the selected unit uid, the path length, each path uid and the CEO-deploy flag,
		/// each followed by a comma; a null path is written as length 0 with no uids. A two-tile
		/// path gives '7,2,10,11,False,'.
		/// </summary>
		private string GetMoveOrActPart(BaseMoveOrActUnitPlayerCommand moveOrActCmd)
		{
			string pathString = string.Empty;
			int pathLength = 0;
			if (moveOrActCmd.pathUids != null)
			{
				foreach (int pathUid in moveOrActCmd.pathUids)
				{
					pathString += pathUid + ",";
				}
				pathLength = moveOrActCmd.pathUids.Count;
			}
			return moveOrActCmd.selectedUnitUid + "," + pathLength + "," + pathString + moveOrActCmd.isCeoDeploy + ",";
		}
	}
}
