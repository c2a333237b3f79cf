/*
 * Checks the three event hubs. SYS_Evt calls every handler registered under a string key, and it
 * runs its log listeners so that one throwing listener does not stop the rest. SYS_EvtFunc holds
 * one function per key and returns its result. Sys_EvtType dispatches on the argument's type.
 * xUnit builds a new EvtTests object for each test, so the constructor and Dispose hook a fresh
 * RecordingLoger into MIDebug, and loger.lines holds only that test's error output.
 */
using System;
using System.Collections.Generic;
using MILibraryEvt;
using Xunit;

namespace MILibraryTests
{
    public class EvtTests : IDisposable
    {
        RecordingLoger loger = new RecordingLoger();

        public EvtTests()
        {
            MIDebug.instance.AddEvt(loger, true);
        }

        public void Dispose()
        {
            MIDebug.instance.AddEvt(loger, false);
        }

        [Fact]
        public void KeyedEvents_CastCallsEachHandler_UnknownKeyGivesZero()
        {
            List<string> got = new List<string>();
            Action<object> first = par => got.Add("first " + par);
            Action<object> second = par => got.Add("second " + (par ?? "null"));
            SYS_Evt.instance.ProcessEvt("evt.keyed", first, true);
            SYS_Evt.instance.ProcessEvt("evt.keyed", second, true);
            // Cast calls the handlers in registration order and returns their count, 2.
            Assert.Equal(2, SYS_Evt.instance.Cast("evt.keyed", "x"));
            SYS_Evt.instance.ProcessEvt("evt.keyed", first, false);
            // Casting with no argument passes null to the handler, which gives "second null".
            SYS_Evt.instance.Cast("evt.keyed");
            SYS_Evt.instance.ProcessEvt("evt.keyed", second, false);

            Assert.Equal(new[] { "first x", "second x", "second null" }, got);
            // An unknown key calls nothing and returns 0 instead of throwing.
            Assert.Equal(0, SYS_Evt.instance.Cast("evt.unknown", "x"));
        }

        [Fact]
        public void LogListeners_OneThrows_ErrorLoggedAndOthersStillRun()
        {
            List<object> got = new List<object>();
            Action<object> throwing = obj => throw new InvalidOperationException("boom");
            Action<object> listening = got.Add;
            SYS_Evt.instance.logEvt.Add(throwing);
            SYS_Evt.instance.logEvt.Add(listening);
            try
            {
                // The listener that throws is first, yet the next one still receives "msg", and
                // the exception text reaches MIDebug as an Error line.
                SYS_Evt.instance.Log("msg");
            }
            finally
            {
                SYS_Evt.instance.logEvt.Remove(throwing);
                SYS_Evt.instance.logEvt.Remove(listening);
            }
            Assert.Equal(new object[] { "msg" }, got);
            Assert.Contains(loger.lines, line => line.StartsWith("Error:") && line.Contains("boom"));
        }

        [Fact]
        public void KeyedFunctions_RegisterOnceCastAndUnregister_ErrorsGiveNull()
        {
            SYS_EvtFunc.instance.Process("func.add", par => (int)par + 1, true);
            // A second function for the same key is rejected with an error, so the first stays in
            // place: Cast(1) gives 1 + 1 = 2.
            SYS_EvtFunc.instance.Process("func.add", par => 0, true);
            Assert.Equal(2, SYS_EvtFunc.instance.Cast("func.add", 1));
            // Unregistering goes by key, so a null function is enough. Casting afterwards returns
            // null and logs an error.
            SYS_EvtFunc.instance.Process("func.add", null, false);
            Assert.Null(SYS_EvtFunc.instance.Cast("func.add", 1));

            SYS_EvtFunc.instance.Process("func.throw", par => throw new InvalidOperationException("boom"), true);
            // A function that throws makes Cast return null and logs the exception message.
            Assert.Null(SYS_EvtFunc.instance.Cast("func.throw", 1));
            SYS_EvtFunc.instance.Process("func.throw", null, false);

            Assert.Equal(new[]
            {
                "Error:func只能添加一次：func.add",
                "Error:未注册事件func.add",
                "Error:执行异常func.throw      error：boom",
            }, loger.lines);
        }

        /// <summary>
        /// These nested classes act only as event types, one with handlers and one without.
        /// </summary>
        class Registered { public string name; }
        class Unregistered { }

        [Fact]
        public void TypedEvents_CastCallsHandlersForThatType_UnknownTypeLogsError()
        {
            List<string> got = new List<string>();
            Action<Registered> first = par => got.Add("first " + par.name);
            Action<Registered> second = par => got.Add("second " + par.name);
            Sys_EvtType.instance.ProcessEvt(first, true);
            Sys_EvtType.instance.ProcessEvt(second, true);
            Sys_EvtType.instance.Cast(new Registered { name = "a" });
            Sys_EvtType.instance.ProcessEvt(first, false);
            Sys_EvtType.instance.Cast(new Registered { name = "b" });
            Sys_EvtType.instance.ProcessEvt(second, false);
            Assert.Equal(new[] { "first a", "second a", "second b" }, got);
            // Casting a type that has handlers logs nothing.
            Assert.Empty(loger.lines);

            // A type with no handlers does not throw; it logs one error that names the type by its
            // short name.
            Sys_EvtType.instance.Cast(new Unregistered());
            Assert.Equal(new[] { "Error:未找到事件：Unregistered" }, loger.lines);
        }
    }
}
