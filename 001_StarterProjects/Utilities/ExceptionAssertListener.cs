/*
 * Turns trace failures into a thrown System.Exception carrying only the message.
 */
using System;
using System.Diagnostics;

namespace ExtensionLib.Utilities
{
    public class ExceptionAssertListener : DefaultTraceListener
    {
        public override void Fail(string message, string detailMessage)
        {
            throw(new System.Exception(message));
        }
    }
}
