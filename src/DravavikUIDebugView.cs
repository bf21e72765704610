/*
 * An empty Strange view whose behaviour comes only from the View base class.
 */
namespace RalveZa
{
	using strange.extensions.mediation.impl;
	using UnityEngine;
	
	public class DravavikUIDebugView : View
	{
	}
}
