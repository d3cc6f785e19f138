// Stand-in for CodeStage AntiCheat: cheat detectors, inert (they never report).
using System;

namespace CodeStage.AntiCheat.Detectors
{
	public class ObscuredCheatingDetector
	{
		public static void StartDetection(Action callback) { }
	}

	public class SpeedHackDetector
	{
		public static void StartDetection(Action callback) { }
	}
}
