/*
 * Runs once from the command line and shows the library end to end. It registers a console logger
 * with MIDebug, bumps a run counter kept in a settings file, and casts events through each of the
 * three event hubs. The optional first argument picks the settings directory and defaults to the
 * current one. Each hub is used in the same order: register a handler with true, then cast.
 */
using System;
using System.IO;
using MILibrary;
using MILibraryEvt;

// A caller of the three parts: log to the console, keep a setting in DIR/miconfig.xml, cast events.
string dir = args.Length > 0 ? args[0] : ".";
Directory.CreateDirectory(dir);
MIDebug.instance.AddEvt(new ConsoleLoger(), true);

SYS_Config.instance.ReadConfigByDir(dir);
// Get returns the default for a missing or empty setting, so the first run gives 0 + 1 = 1;
// int.Parse throws if the stored text is not an integer.
int runs = int.Parse(SYS_Config.instance.Get("runs", "0")) + 1;
SYS_Config.instance.Set("runs", runs.ToString());
MIDebug.Log("runs = " + SYS_Config.instance.Get("runs"));
// This writes to the same DIR/fileName path that ReadConfigByDir read, so the next run sees runs =
// 2.
SYS_Config.instance.SaveConfig(Path.Combine(dir, SYS_Config.fileName));

SYS_Evt.instance.ProcessEvt("hello", par => MIDebug.Log("SYS_Evt hello: " + par), true);
// Cast returns how many handlers it called, which is 1 here.
MIDebug.Log("handlers called: " + SYS_Evt.instance.Cast("hello", "world"));

// The handler unboxes par as int, so casting 21 returns 42; a non-int argument would throw inside
// the function.
SYS_EvtFunc.instance.Process("double", par => (int)par * 2, true);
MIDebug.Log("SYS_EvtFunc double(21) = " + SYS_EvtFunc.instance.Cast("double", 21));

// The handler is keyed by its type parameter, and Cast(DateTime.Now) reaches it through the
// argument's type.
Sys_EvtType.instance.ProcessEvt<DateTime>(date => MIDebug.Log("Sys_EvtType DateTime: " + date.ToString("yyyy-MM-dd")), true);
Sys_EvtType.instance.Cast(DateTime.Now);

/// <summary>
/// Prints each message with its type in brackets, for example "[Log] runs = 1".
/// </summary>
class ConsoleLoger : ILoger
{
    public void WriteLog(object log, LogType type)
    {
        Console.WriteLine("[" + type + "] " + log);
    }
}
