/*
 * Result states of processing, ranging from success to a caught exception.
 */
namespace DaldaRa
{
  public enum ProcessMediaState
  {
    Ok,
    Failed,
    FormatError,
    ExceptionOccured
  }
}
