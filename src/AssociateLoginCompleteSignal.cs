/*
 * Typed StrangeIoC signal whose listeners receive a bool and a LoginResponseVO.
 */
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using RalveZa;

using strange.extensions.signal.impl;

namespace RalveZa
{
	public class AssociateLoginCompleteSignal : Signal<bool, LoginResponseVO> {}
}
