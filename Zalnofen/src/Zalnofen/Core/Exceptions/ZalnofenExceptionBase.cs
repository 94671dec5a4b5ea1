/*
 * Exception that ErrorHandler.Error throws, carrying the printed message.
 */
using System;

namespace Zalnofen.Core.Exceptions
{
    public class ZalnofenExceptionBase : Exception
    {
        public ZalnofenExceptionBase(string message)
            : base(message)
        {}
    }
}
