namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System.Diagnostics;

	/// <summary>
	/// Frame timer on Stopwatch: time since start, time between calls, and frames per second.
	/// </summary>
	public static class DXTimer
	{
		private static readonly Stopwatch Clock = Stopwatch.StartNew();
		private static double lastElapsedTime = 0;
		private static double lastFrameTime = 0;
		public static long lastFrameRate = 0;

		// Seconds since the timer started.
		public static double GetTime()
		{
			return Clock.Elapsed.TotalSeconds;
		}

		// Seconds since the previous call.
		public static double GetElapsedTime()
		{
			double Now = GetTime();
			double Elapsed = Now - lastElapsedTime;
			lastElapsedTime = Now;
			return Elapsed;
		}

		// Frames per second from the time since the previous call.
		public static long CalculateFrameRate()
		{
			double Now = GetTime();
			if (Now > lastFrameTime)
				lastFrameRate = (long)(1.0 / (Now - lastFrameTime));
			lastFrameTime = Now;
			return lastFrameRate;
		}
	}
}
