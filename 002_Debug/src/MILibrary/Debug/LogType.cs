/*
 * Message categories passed to sinks; MIDebug reports null messages as Error.
 */
namespace MILibrary
{
    public enum LogType
    {
        Log,
        
        Error,

        Tips,

        Confirm,

    }
}
