/*
 * Defines a serializable exception type with the usual constructors, including a protected one
 * that restores the exception from serialization data.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
public class LogPosException : System.Exception
{
    public LogPosException() { }
    public LogPosException(string message) : base(message) { }
    public LogPosException(string message, System.Exception inner) : base(message, inner) { }
    protected LogPosException(
        SerializationInfo info,
        StreamingContext context)
        : base(info, context) { }
}
