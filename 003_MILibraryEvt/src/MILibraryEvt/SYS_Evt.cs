/*
 * Holds two singleton registries keyed by any object: SYS_Evt calls every handler listed under a
 * key and separately broadcasts to log handlers, while SYS_EvtFunc binds one function per key and
 * returns its result.
 */
using System;
using System.Collections.Generic;

public class SYS_Evt
{
    public List<Action<object>> logEvt = new List<Action<object>>();
    public Dictionary<object, List<Action<object>>> evtDic = new Dictionary<object, List<Action<object>>>();

    private SYS_Evt()
    {

    }
    public static readonly SYS_Evt instance = new SYS_Evt();
    /// <summary>
    /// Duplicates are kept, so a handler added twice runs twice per Cast and one removal drops only
    /// one copy; removing under an unknown key still creates an empty list.
    /// </summary>
    public void ProcessEvt(object key, Action<object> evt, bool isAdd)
    {
        if (!evtDic.TryGetValue(key, out List<Action<object>> list))
        {
            list = new List<Action<object>>();
            evtDic.Add(key, list);
        }
        if (isAdd)
        {
            list.Add(evt);
        }
        else
        {
            list.Remove(evt);
        }
    }

    public int Cast(object key, object par)
    {
        if (!evtDic.TryGetValue(key, out List<Action<object>> list))
        {
            return 0;
        }
        // Count is read on each pass, so handlers added during the loop also run in this call; a
        // throwing handler stops the rest and the exception propagates, unlike in Log.
        for (int i = 0; i < list.Count; i++)
        {
            list[i](par);
        }
        return list.Count;
    }

    public void Cast(object key)
    {
        Cast(key, null);
    }
    public void Log(object obj)
    {
        foreach (var action in logEvt)
        {
            try
            {
                action(obj);
            }
            catch (Exception e)
            {
                MIDebug.LogError(e);
            }
        }
    }
}

public class SYS_EvtFunc
{
    Dictionary<object, Func<object, object>> dic = new Dictionary<object, Func<object, object>>();

    private SYS_EvtFunc()
    {

    }
    public static readonly SYS_EvtFunc instance = new SYS_EvtFunc();

    /// <summary>
    /// A second add under the same key logs an error and keeps the first function.
    /// </summary>
    public void Process(object key, Func<object, object> process, bool isAdd)
    {
        if (isAdd)
        {
            if (dic.TryGetValue(key, out Func<object, object> func))
            {
                MIDebug.LogError("func只能添加一次：" + key);
                return;
            }
            dic.Add(key, process);
        }
        else
        {
            if (dic.ContainsKey(key))
            {
                dic.Remove(key);
            }
        }
    }
    /// <summary>
    /// Null comes back alike for an unregistered key, a thrown exception or a function that returns
    /// null.
    /// </summary>
    public object Cast(object key, object par)
    {
        try
        {
            if (dic.TryGetValue(key, out Func<object, object> func))
            {
                return func(par);
            }
            MIDebug.LogError("未注册事件" + key);
            return null;
        }
        catch (Exception e)
        {
            MIDebug.LogError("执行异常" + key + "      error：" + e.Message);
            return null;
        }

    }
}
