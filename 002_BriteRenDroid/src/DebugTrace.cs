/*
 * Discards MvvmCross trace output: every Trace overload leaves its message unwritten, so framework
 * diagnostics routed here through Setup produce no output.
 */
using System;
using MvvmCross.Platform.Platform;

namespace BriteRen.Droid
{
    public class DebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, Func<string> message)
        {
            // We don't want this
        }

        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            // We don't want this
        }

        public void Trace(MvxTraceLevel level, string tag, string message, params object[] args)
        {
            try
            {
                // We don't want this
            }
            catch (FormatException)
            {
                Trace(MvxTraceLevel.Error, tag, "Exception during trace of {0} {1}", level, message);
            }
        }
    }
}
