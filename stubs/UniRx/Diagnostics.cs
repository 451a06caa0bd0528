// Replacement for UniRx.Diagnostics: named loggers whose entries go to the ObservableLogger.Listener stream.
using System;

namespace UniRx.Diagnostics
{
    /// <summary>
    /// UniRx's LogEntry also has a log type, an exception and a stack trace; this one keeps only
    /// the logger name, message, context and time.
    /// </summary>
    public class LogEntry
    {
        public string LoggerName { get; private set; }
        public string Message { get; private set; }
        public UnityEngine.Object Context { get; private set; }
        public DateTime Timestamp { get; private set; }

        public LogEntry(string loggerName, string message, UnityEngine.Object context, DateTime timestamp)
        {
            LoggerName = loggerName;
            Message = message;
            Context = context;
            Timestamp = timestamp;
        }
    }

    public static class ObservableLogger
    {
        static readonly Subject<LogEntry> listener = new Subject<LogEntry>();
        public static IObservable<LogEntry> Listener { get { return listener; } }
        internal static void Publish(LogEntry entry) { listener.OnNext(entry); }
    }

    public class Logger
    {
        public string Name { get; private set; }
        public Logger(string loggerName) { Name = loggerName; }

        // Only in a debug build, as in UniRx.
        public void Debug(object message, UnityEngine.Object context = null)
        {
            if (!UnityEngine.Debug.isDebugBuild) return;
            ObservableLogger.Publish(new LogEntry(Name, message == null ? "null" : message.ToString(), context, DateTime.Now));
        }
    }
}
