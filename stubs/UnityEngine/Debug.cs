// Stand-in for the Unity engine's Debug: log lines collected in Host.log, exceptions to stderr.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Logging. Lines go to Host.log (and stdout when Host.echoLog); warnings and errors are prefixed
    /// "Warning: " / "Error: ". LogException also writes to stderr and keeps the exception in Host.lastException.
    /// </summary>
    public static class Debug
    {
        /// <summary>True: the stand-in behaves as a development build.</summary>
        public static bool isDebugBuild
        {
            get { return true; }
        }

        /// <summary>Logs a message.</summary>
        public static void Log(object message)
        {
            Write(message != null ? message.ToString() : "Null");
        }

        /// <summary>Logs a warning.</summary>
        public static void LogWarning(object message)
        {
            Write("Warning: " + (message != null ? message.ToString() : "Null"));
        }

        /// <summary>Logs an error.</summary>
        public static void LogError(object message)
        {
            Write("Error: " + (message != null ? message.ToString() : "Null"));
        }

        /// <summary>Logs an exception (stderr too) and remembers it in Host.lastException.</summary>
        public static void LogException(Exception exception)
        {
            Host.lastException = exception;
            Host.log.Add("Exception: " + exception);
            Console.Error.WriteLine(exception);
        }

        private static void Write(string line)
        {
            Host.log.Add(line);
            if (Host.echoLog)
            {
                Console.WriteLine(line);
            }
        }
    }
}
