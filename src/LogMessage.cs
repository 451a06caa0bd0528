/*
 * Wraps a log message in an object whose ToString yields the text, so the message can be passed
 * where a logger takes an object. The lazy forms run the factory, or string.Format with the
 * captured arguments, on every ToString call, so the cost is paid only when the text is actually
 * produced.
 */
using System;
using UniRx;

public static class LogMessage
{
    class AnonymousLogMessage
    {
        string message;


        public AnonymousLogMessage(string message)
        {
            if (message == null) throw new ArgumentNullException("message");

            this.message = message;
        }


        public override string ToString()
        {
            return this.message;
        }
    }


    class AnonymousLogMessageLazy
    {
        Func<string> message;


        public AnonymousLogMessageLazy(Func<string> message)
        {
            if (message == null) throw new ArgumentNullException("message");

            this.message = message;
        }


        public override string ToString()
        {
            return message();
        }
    }


    public static object Create(string message)
    {
        return new AnonymousLogMessage(message);
    }


    public static object CreateLazy(Func<string> message)
    {
        return new AnonymousLogMessageLazy(message);
    }


    public static object CreateLazy(string format, params object[] args)
    {
        return CreateLazy(() => string.Format(format, args));
    }
}
