/*
 * Enumerates two int-backed choices: ByMachineName is 0 and Custom is 1.
 */
namespace AudioLogger.Recorder.Setting
{
    public enum NetworkReferenceType : int
    {
        ByMachineName,
        Custom
    }
}
