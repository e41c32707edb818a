/*
 * Chooses whether a waiting thread blocks or spins in a busy-wait.
 */
namespace XStreams
{
  public enum SynchronizationMode
  {
    ThreadBlock,
    ThreadBusyWaiting
  }
}
