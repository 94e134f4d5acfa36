/*
 * Provides level-filtered logging as colored console lines, plus process-wide timing counters.
 * Instances come from the replaceable Create factory. Each Write call is filtered by the static
 * Enabled flag and Level before any formatting, and output is printed only in interactive
 * processes. StartCounter records a start tick under a unique number; StopCounter removes it and
 * folds the elapsed ticks into per-name totals in counterConclusion. All switches and counters are
 * static, so every instance shares them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace Devart.Obreza.Net
{
  public class NetLog
  {
    /// <summary>
    /// Ordered from most to least severe: Write drops a message whose value exceeds Level, so Info
    /// lets Error, Warn and Info through but not Debug.
    /// </summary>
    public enum LogLevel
    {
      Error,
      Warn,
      Info,
      Debug
    }

    /// <summary>
    /// Per-name totals; ticks are DateTime ticks of 100 ns, and MaxTime holds the longest single
    /// interval in ticks.
    /// </summary>
    protected struct CounterData
    {
      public long Calls;
      public long TotalTicks;
      public long MaxTime;
    }

    protected struct InterimCounter
    {
      public string Name;
      public long Ticks;
    }

    /// <summary>
    /// Source of counter ids; Interlocked.Increment keeps concurrent StartCounter calls from
    /// sharing a number.
    /// </summary>
    static long counterCounter = 0;

    /// <summary>
    /// Console colors are global state, so this lock keeps segments and color changes from
    /// different threads from interleaving.
    /// </summary>
    static readonly object syncRoot = new object();

    protected readonly string source;

    protected static readonly int PID = Process.GetCurrentProcess().Id;

    /// <summary>
    /// Captured once at type load; Write also rechecks Environment.UserInteractive on each call.
    /// </summary>
    protected static readonly bool writeToConsole = Environment.UserInteractive;

    protected static readonly ConcurrentDictionary<long, InterimCounter> counters =
      new ConcurrentDictionary<long, InterimCounter>();

    protected static readonly ConcurrentDictionary<string, CounterData> counterConclusion =
      new ConcurrentDictionary<string, CounterData>();

    private static bool enabled = true;
    private static LogLevel level = LogLevel.Info;
    /// <summary>
    /// The default factory names the logger after the type's short name; assigning Create lets a
    /// subclass take over Write.
    /// </summary>
    private static Func<Type, NetLog> create = NetLogFactory;

    protected NetLog(string source)
    {
      this.source = source;
    }

    private static NetLog NetLogFactory(Type type)
    {
      return new NetLog(type.Name);
    }

    public static bool Enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }

    public static LogLevel Level
    {
      get { return level; }
      set { level = value; }
    }

    public static Func<Type, NetLog> Create
    {
      get { return create; }
      set { create = value; }
    }

    public void D(string message, params object[] args)
    {
      Write(LogLevel.Debug, null, message, args);
    }

    public void I(string message, params object[] args)
    {
      Write(LogLevel.Info, null, message, args);
    }

    public void W(string message, params object[] args)
    {
      Write(LogLevel.Warn, null, message, args);
    }

    public void E(string message, params object[] args)
    {
      Write(LogLevel.Error, null, message, args);
    }

    /// <summary>
    /// The message may be null; the exception chain is still rendered through
    /// NetUtils.TraceException.
    /// </summary>
    public void E(Exception ex, string message = null, params object[] args)
    {
      Write(LogLevel.Error, ex, message, args);
    }

    public static long StartCounter(string name)
    {
      var counterNumber = Interlocked.Increment(ref counterCounter);

      var counter = new InterimCounter()
      {
        Name = name,
        Ticks = DateTime.UtcNow.Ticks
      };

      // The number is unique, so this add does not collide with a live entry.
      counters.TryAdd(counterNumber, counter);

      return counterNumber;
    }

    public static void StopCounter(long counterNumber)
    {
      var removeTicks = DateTime.UtcNow.Ticks;
      InterimCounter counter;
      // The number must come from StartCounter and must not have been stopped yet; otherwise
      // counter keeps its default values.
      counters.TryRemove(counterNumber, out counter);
      // Example: started at tick 1,000,000 and stopped at 1,050,000 gives 50,000 ticks, which is 5
      // ms.
      var totalTicks = removeTicks - counter.Ticks;

      var itemData = new CounterData()
      {
        Calls = 1,
        MaxTime = totalTicks,
        TotalTicks = totalTicks
      };

      // The first stop for a name stores Calls 1. Later stops add to Calls and TotalTicks and keep
      // the larger MaxTime; the struct is returned by value as the new entry.
      counterConclusion.AddOrUpdate(counter.Name, itemData,
        (key, oldValue) =>
        {
          oldValue.Calls += 1;
          oldValue.TotalTicks += totalTicks;
          oldValue.MaxTime = Math.Max(totalTicks, oldValue.MaxTime);
          return oldValue;
        });
    }

    protected virtual void Write(LogLevel level, Exception ex, string message, params object[] args)
    {
      if (!Enabled)
        return;

      // Higher values are more verbose; for example Debug (3) is above the default Info (2) and is
      // dropped.
      if (level > Level)
        return;

      // Formatting happens only when args are given, so a message with braces logged without args
      // is printed literally.
      if (args.Length > 0)
        message = string.Format(message, args);

      string exception = null;

      if (ex != null)
        exception = NetUtils.TraceException(ex);

      if (writeToConsole && Environment.UserInteractive)
      {

        ConsoleColor levelColor;
        switch (level)
        {
          case LogLevel.Error: levelColor = ConsoleColor.Red; break;
          case LogLevel.Warn: levelColor = ConsoleColor.Yellow; break;
          case LogLevel.Info: levelColor = ConsoleColor.White; break;
          default: levelColor = ConsoleColor.Gray; break;
        }

        // The whole sequence, including restoring the original color, runs under the lock.
        lock (syncRoot)
        {
          var defaultColor = Console.ForegroundColor;

          Console.ForegroundColor = ConsoleColor.Cyan;

          // Local time with ten-thousandths of a second, in cyan, followed by the upper-cased
          // level name and the message in the level's color.
          Console.Write(string.Format("[{0:HH:mm:ss.ffff}]", DateTime.Now));

          Console.ForegroundColor = ConsoleColor.Gray;
          Console.Write(" ");

          Console.ForegroundColor = levelColor;
          Console.Write(level.ToString().ToUpper());

          Console.ForegroundColor = ConsoleColor.Gray;
          Console.Write(" ");
          Console.ForegroundColor = levelColor;
          Console.WriteLine(message);

          if (exception != null)
          {
            Console.ForegroundColor = ConsoleColor.Yellow;
            Console.WriteLine(exception);
          }

          Console.ForegroundColor = defaultColor;
        }
      }

    }
  }
}
