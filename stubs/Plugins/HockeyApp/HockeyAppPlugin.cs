// Plain stand-in for the HockeyApp SDK's HockeyAppPlugin (global namespace): crash reporting is not rebuilt; ForceAppCrash throws an exception from the call, the crash the game asks for, without ending the process (no native abort), so a test can catch it and the frame loop reports it.
using System;

public static class HockeyAppPlugin
{
	public static void ForceAppCrash()
	{
		throw new InvalidOperationException("HockeyAppPlugin.ForceAppCrash: crash forced on request (plain stand-in: an exception, not a process abort)");
	}
}
