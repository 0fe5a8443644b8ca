/*
 * Times a named block and logs a warning when it ran for 100 ms or longer. start must be called
 * before end.
 */
using UnityEngine;
using KBEngine;
using System;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Debugger = Debuger;

namespace KBEngine
{
    public class Profile
    {
        #region Private Field

        private DateTime startTime;

        private string _name = string.Empty;

        #endregion //Private Field
        public Profile(string name)
        {
            _name = name;
        }
        ~Profile()
        {

        }
        public void start()
        {
            startTime = DateTime.Now;
        }

        public void end()
        {
            // If start was never called, startTime is DateTime.MinValue, the span is huge and a
            // warning is always logged. Example: 120 ms warns, 99 ms does not.
            TimeSpan ts = DateTime.Now - startTime;
            if (ts.TotalMilliseconds >= 100)
            {
                Dbg.WARNING_MSG("Profile::profile(): '" + _name + "' took " + ts.TotalMilliseconds + " ms");
            }
        }
    }
}
