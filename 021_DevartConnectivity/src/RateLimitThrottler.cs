/*
 * Lets at most requestsLimit requests start within a sliding window of intervalMs milliseconds,
 * keeping one timestamp slot per allowed request. BeginRequest claims a slot older than the window
 * and spins until one frees up. EndRequest restamps the most recently claimed slot with the finish
 * time, so that slot stays busy for a full window after the request ends.
 */
using System.Diagnostics;

namespace Devart.Connectivity
{



  public class RateLimitThrottler
  {
    int maxRequestPerWindow;
    int requestWindowTicks;
    uint[] reqLog;
    uint lastRequestTime = 0;
    int requestRecordIdx = 0;

    public RateLimitThrottler(int intervalMs, int requestsLimit)
    {
      maxRequestPerWindow = requestsLimit;
      reqLog = new uint[requestsLimit];
      requestWindowTicks = intervalMs;
    }

    public void BeginRequest()
    {
      uint dwNow = GetTime();

      // Unsigned subtraction keeps the elapsed time right across the tick-count wrap: a last time
      // of 4294967000 and a current time of 200 give 496.
      if ((dwNow - lastRequestTime) > requestWindowTicks)
      {
        //Request request was sent after our interval window passed
        //So we let it go!
        lastRequestTime = dwNow;
        reqLog[0] = dwNow;
        requestRecordIdx = 0;
      }
      else
      {
        bool limitingMessageLogged = false;

        // Busy-waits, yielding with Sleep(0), until some slot's timestamp is more than a window
        // old.
        while (true)
        {
          for (int i = 0; i < reqLog.Length; i++)
          {
            if (dwNow - reqLog[i] > requestWindowTicks)
            {
              lastRequestTime = reqLog[i] = dwNow;
              requestRecordIdx = i;

              if (limitingMessageLogged)
              {
                System.Diagnostics.Debug.WriteLine("LIMITING REQUEST RATE");
              }

              return;
            }
          }

          limitingMessageLogged = true;
          System.Threading.Thread.Sleep(0);
          dwNow = GetTime();
        }
      }
    }


    public void EndRequest()
    {
      reqLog[requestRecordIdx] = GetTime();
    }

    /// <summary>
    /// Windows' GetTickCount returns time in milliseconds as a 32 bit number that wraps
    /// every 49.7 days.
    /// </summary>
    uint GetTime()
    {
      return (uint)System.Environment.TickCount;
    }

    public int LimitWindow
    {
      get
      {
        // Returns whole seconds, truncated: 1500 ms gives 1.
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
