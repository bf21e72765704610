/*
 * Typed signal carrying an ItemVO list and a bool; EntityUpgradeService dispatches it.
 */
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using UnityEngine;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class UpdateBalanceSignal : Signal<List<ItemVO>, bool>{}
}
