/*
 * Type-keyed event bus: handlers are stored as Action<T> under typeof(T), and Cast<T> calls those
 * registered for exactly the compile-time T, so handlers registered for a base type are not
 * reached.
 */
using System;
using System.Collections.Generic;

namespace MILibraryEvt
{
    public class Sys_EvtType
    {
        Dictionary<Type, List<object>> evtDic = new Dictionary<Type, List<object>>();
        private Sys_EvtType()
        {

        }
        public static readonly Sys_EvtType instance = new Sys_EvtType();

        public void ProcessEvt<T>(Action<T> evt, bool isAdd)
        {
            Type t = typeof(T);
            if (!evtDic.TryGetValue(t, out List<object> list))
            {
                list = new List<object>();
                evtDic.Add(t, list);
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
        public void Cast<T>(T par)
        {
            Type t = typeof(T);
            if (!evtDic.TryGetValue(t, out List<object> list))
            {
                // This only fires for a type never registered or removed; once all handlers of a
                // type are removed, the empty list makes Cast silently do nothing.
                MIDebug.LogError("未找到事件：" + t.Name);
                return;
            }
            foreach (var item in list)
            {
                Action<T> action = item as Action<T>;
                action(par);
            }
        }

    }
}
