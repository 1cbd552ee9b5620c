/*
 * Pairs a log message text with its Unity log type.
 */
using System;
using UnityEngine;

class LogMessage
{
    public string Message;
    public LogType Type;

    public LogMessage(string msg,LogType type)
    {
        Message = msg;
        Type = type;
    }
}
