/*
 * Records every line that reaches a RecordingLoger. It checks that MIDebug sends each message to
 * all registered loggers and returns how many it reached. It also checks that null messages become
 * error lines and that AddEvt with false unregisters a logger.
 */
using System.Collections.Generic;
using MILibrary;
using Xunit;

namespace MILibraryTests
{
    public class RecordingLoger : ILoger
    {
        /// <summary>
        /// Each entry is "Type:message", for example "Tips:tip".
        /// </summary>
        public List<string> lines = new List<string>();

        public void WriteLog(object log, LogType type)
        {
            lines.Add(type + ":" + log);
        }
    }

    public class DebugTests
    {
        [Fact]
        public void Logging_ReachesEveryRegisteredLoger_NullGoesOutAsError()
        {
            RecordingLoger first = new RecordingLoger();
            RecordingLoger second = new RecordingLoger();
            MIDebug.instance.AddEvt(first, true);
            MIDebug.instance.AddEvt(second, true);
            try
            {
                Assert.Equal(2, MIDebug.Log("hi"));
                MIDebug.Log("tip", LogType.Tips);
                MIDebug.LogError("bad");
                // Null messages go out as Error lines with fixed text: "Log NULL" from Log and
                // "ERROR NULL" from LogError.
                MIDebug.Log(null);
                MIDebug.LogError(null);
                // Only second stays registered, so "after" reaches one logger.
                MIDebug.instance.AddEvt(first, false);
                Assert.Equal(1, MIDebug.Log("after"));
            }
            finally
            {
                // Both removals run even if an assertion fails, so the shared MIDebug.instance
                // never keeps these loggers.
                MIDebug.instance.AddEvt(first, false);
                MIDebug.instance.AddEvt(second, false);
            }
            string[] sent = { "Log:hi", "Tips:tip", "Error:bad", "Error:Log NULL", "Error:ERROR NULL" };
            Assert.Equal(sent, first.lines);
            Assert.Equal(new List<string>(sent) { "Log:after" }, second.lines);
        }
    }
}
