/*
 * Fans messages out to ILoger sinks registered on the shared singleton, in registration order;
 * AddEvt adds or removes a sink, and each static Log call returns how many sinks it called.
 */
using MILibrary;
using System.Collections.Generic;

public class MIDebug
{
    public static readonly MIDebug instance = new MIDebug();

    public List<ILoger> logEvtList = new List<ILoger>();

    public void AddEvt(ILoger logEvt, bool isAdd)
    {
        if (isAdd)
        {
            logEvtList.Add(logEvt);
        }
        else
        {
            // Removes only the first matching entry; a sink not in the list is ignored.
            logEvtList.Remove(logEvt);
        }
    }


    public static int Log(object log, LogType type)
    {
        for (int i = 0; i < instance.logEvtList.Count; i++)
        {
            instance.logEvtList[i].WriteLog(log, type);
        }
        return instance.logEvtList.Count;
    }

    public static int Log(object log)
    {
        // A null message is sent as Error-typed placeholder text.
        if (log == null) return Log("Log NULL", LogType.Error);

        return Log(log, LogType.Log);
    }

    public static int LogError(object log)
    {
        if (log == null) return Log("ERROR NULL", LogType.Error);
        return Log(log, LogType.Error);
    }
}
