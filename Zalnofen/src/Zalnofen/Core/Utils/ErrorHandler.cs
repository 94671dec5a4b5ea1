/*
 * Reports configuration problems on the console: Warning prints only while Verbose is true, which
 * it is not by default. Error always prints, then throws ZalnofenExceptionBase with the same text.
 * The two-argument overloads run string.Format on the message first.
 */
using System;
using Zalnofen.Core.Exceptions;

namespace Zalnofen.Core.Utils
{
    public static class ErrorHandler
    {
        public static bool Verbose { get; set; }
        public static void Warning(string message)
        {
            if (Verbose)
            {
                Print(message);
            }
        }

        public static void Warning(string message, string parameter)
        {
            Warning(string.Format(message, parameter));
        }

        public static void Error(string message)
        {
            Print(message);
            throw new ZalnofenExceptionBase(message);
        }

        public static void Error(string message, string parameter)
        {
            Error(string.Format(message, parameter));
        }

        private static void Print(string message)
        {
            Console.WriteLine(message);
        }
    }
}
