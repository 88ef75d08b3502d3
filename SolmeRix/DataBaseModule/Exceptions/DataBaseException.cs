/*
 * An exception type that only passes a message to the base Exception.
 */
using System;

namespace SolmeRix.DataBaseModule.Exceptions
{
    public class DataBaseException : Exception
    {
        public DataBaseException(string message): base(message)
        {

        }
    }
}
