/*
 * Bit flags choosing when a constraint updates; values can be combined with bitwise OR.
 */
using System;

namespace RalveZa
{
	[Flags]
	public enum ConstraintUpdateRule
	{
		OnEnable = 1,
		OnStart = 2,
		OnFixedUpdate = 4,
		OnUpdate = 8,
		OnLateUpdate = 16,
		ManagedUpdate = 32
	}
}
