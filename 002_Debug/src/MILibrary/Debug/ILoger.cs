/*
 * Contract for log sinks; MIDebug passes each message and its category here.
 */
namespace MILibrary
{
    public interface ILoger
    {
        void WriteLog(object log, LogType type);

    }
}
