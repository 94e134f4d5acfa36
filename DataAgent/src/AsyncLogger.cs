/*
 * Sends each log message straight to an NLog logger and, when a console sink is given, also queues
 * it for a background thread that prints it in a color chosen by level. The five level methods all
 * go through Write, which logs, builds an entry ending in a newline with an optional timestamp,
 * and enqueues it. ProcessQueue is the only reader of the queue. Without a sink, neither the queue
 * nor the thread is created, so only NLog receives messages.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using NLog;
using IConsoleSink = IColorWriter;

internal sealed class AsyncLogger {
    /// <summary>
    /// One queued console line. Timestamp stays at its default, DateTime.MinValue, when no time was
    /// requested, and ProcessQueue reads that value as "print no time".
    /// </summary>
    private sealed class LogEntry {
        public string Message;
        public DateTime Timestamp;
        public ConsoleColor Color = ConsoleColor.White;
    }
    
    private readonly IConsoleSink consoleSink;

    private readonly ConcurrentQueue<LogEntry> queue;

    private readonly Thread worker;

    private readonly NLog.Logger logger;

    public AsyncLogger(IConsoleSink consoleSink = null) {
        var logFactory = LogManager.LoadConfiguration(StringResolver.Lookup(-1800884421));
        this.logger = logFactory.GetLogger(StringResolver.Lookup(-1800885675));
        // Returning here leaves queue, worker and consoleSink null; Write still logs to NLog and
        // its null-conditional enqueue skips the console.
        if (consoleSink == null) {
            return;
        }
        this.consoleSink = consoleSink;
        this.queue = new ConcurrentQueue<LogEntry>();
        // Being a background thread, it does not keep the process alive; its loop has no exit
        // condition.
        this.worker = new Thread(ProcessQueue) { IsBackground = true, Priority = ThreadPriority.BelowNormal };
        this.worker.Start();
    }

    public void Trace(string message, bool logDateTime) {
        Write(message, LogLevel.Trace, logDateTime);
    }

    public void Debug(string message, bool logDateTime) {
        Write(message, LogLevel.Debug, logDateTime);
    }

    public void Info(string message, bool logDateTime) {
        Write(message, LogLevel.Info, logDateTime);
    }

    public void Warn(string message, bool logDateTime) {
        Write(message, LogLevel.Warn, logDateTime);
    }

    public void Error(string message, bool logDateTime) {
        Write(message, LogLevel.Error, logDateTime);
    }

    private void Write(string message, LogLevel level, bool displayDateTime) {
        logger.Log(level, message);
        ConsoleColor color;
        // Debug is white, Info green, Warn yellow and Error red; Trace and any other level fall
        // through to gray.
        if (level == LogLevel.Debug) {
            color = ConsoleColor.White;
        } else if (level == LogLevel.Info) {
            color = ConsoleColor.Green;
        } else if (level == LogLevel.Warn) {
            color = ConsoleColor.Yellow;
        } else if (level == LogLevel.Error) {
            color = ConsoleColor.Red;
        } else {
            color = ConsoleColor.Gray;
        }

        var log = new LogEntry { Message = $"{message}{Environment.NewLine}", Color = color };
        if (displayDateTime) {
            log.Timestamp = DateTime.Now;
        }
        this.queue?.Enqueue(log);
    }

    private void ProcessQueue() {
        while (true) {
            LogEntry log;
            if (this.queue.TryDequeue(out log)) {
                // The timestamp is printed in dark gray before the message. Both writes come from
                // this single thread, so lines appear in enqueue order.
                if (log.Timestamp != DateTime.MinValue) {
                    consoleSink.Write(log.Timestamp.ToString(StringResolver.Lookup(-1800884439)), ConsoleColor.DarkGray);
                }

                consoleSink.Write(log.Message, log.Color);
            } else {
                // While the queue is empty it is polled every 250 ms, so a line can show up about
                // a quarter second after Write returns.
                Thread.Sleep(250);
            }
        }
    }
}
