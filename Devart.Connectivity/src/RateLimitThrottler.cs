/*
 * Limits how many requests may start within a sliding window, keeping one tick-count stamp per
 * allowed request. Callers pair BeginRequest, which blocks until some slot is older than the
 * window, with EndRequest, which restamps the slot that call claimed.
 */
using System;
using System.Linq;
using System.Threading;

namespace Devart.Connectivity
{
	public class RateLimitThrottler
	{
		private int maxRequestPerWindow;
		private int requestWindowTicks;
		private uint lastRequestTime = 0;
		private int requestRecordIdx = 0;
		private uint[] reqLog;

		public RateLimitThrottler(int intervalMs, int requestsLimit)
		{
			maxRequestPerWindow = requestsLimit;
			reqLog = new uint[requestsLimit];
			requestWindowTicks = intervalMs;
		}

		public void BeginRequest()
		{
		  uint currentTime = GetTime();
			// Unsigned subtraction keeps elapsed time right across a TickCount wrap; after a gap
			// longer than the window, slot 0 is claimed at once.
			if (currentTime - lastRequestTime > requestWindowTicks)
			{
				//more than a whole window since the last request
				lastRequestTime = currentTime;
				reqLog[0] = currentTime;
				requestRecordIdx = 0;
        return;
			}
			bool waitPered = false;
		while (true)
			{
				// With a 1000 ms window and slots stamped 100 and 600, a call at 1150 takes slot
				// 0, since 1050 exceeds 1000.
				for (int i = 0; i < reqLog.Length; i++)
				{
					//starting from the oldest one, check if we could do a request
					if (currentTime - reqLog[i] > requestWindowTicks)
					{
						//OK to go, update time
						lastRequestTime = reqLog[i] = currentTime;
						requestRecordIdx = i;
						if (waitPered) System.Diagnostics.Debug.WriteLine("LIMITING REQUEST RATE");
						return;
					}
				}
				waitPered = true;
				// Yields and rereads the clock until a slot ages out.
				Thread.Sleep(0);
				currentTime = GetTime();
			}
		}
		public void EndRequest()
		{
			// The window then counts from when the request finished.
			reqLog[requestRecordIdx] = GetTime();
		}
		private uint GetTime()
		{
			return (uint)Environment.TickCount;
		}

	  public int LimitWindow
		{
			get
			{
				// Whole seconds, truncated: 1500 ms gives 1.
				return requestWindowTicks / 1000;
			}
		}

	  public int LimitCount
		{ 
			get
			{
				return maxRequestPerWindow;
			}
		}
	}
}
