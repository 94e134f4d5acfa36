/*
 * Built with 400 and 2, the throttler lets two begin/end request pairs finish within 200 ms. The
 * third BeginRequest returns only after at least 350 ms from the start.
 */
using System.Diagnostics;
using Devart.Connectivity;
using Xunit;

namespace Connectivity.Tests
{
  public class RateLimitThrottlerTests
  {
    [Fact]
    public void RequestOverTheLimitWaitsForTheWindow()
    {
      var throttler = new RateLimitThrottler(400, 2);
      var watch = Stopwatch.StartNew();
      for (int i = 0; i < 2; i++)
      {
        throttler.BeginRequest();
        throttler.EndRequest();
      }
      Assert.True(watch.ElapsedMilliseconds < 200);

      throttler.BeginRequest();
      Assert.True(watch.ElapsedMilliseconds >= 350, "third request started after " + watch.ElapsedMilliseconds + " ms");
    }
  }
}
