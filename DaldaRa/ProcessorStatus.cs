/*
 * Run state of a processor: stopped, paused or actively processing.
 */
namespace DaldaRa
{
  public enum ProcessorStatus
  {
    Stopped,
    Paused,
    Processing
  }
}
