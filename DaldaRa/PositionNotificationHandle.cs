/*
 * Watches a target sample position and raises PositionReached once each time the position reaches
 * or passes it. Repeated calls at or beyond the target stay silent. A position back below the
 * target re-arms the notification. The event is raised directly or posted through an
 * ISynchronizeInvoke, and handlers are added and removed without locks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DaldaRa
{
    public class PositionNotificationHandle: IDisposable
    {
        event EventHandler positionReached;
        uint samplePosition;
        bool positionIsPassed = false;
        TimeSpan duration;
        internal bool DontSynchronizeInvoke = false;

        public event EventHandler PositionReached
        {
            add
            {
                EventHandler handler;
                EventHandler orgHandler;

                do
                {
                    // The CompareExchange loop retries if another thread changed the handler list
                    // between the read and the swap.
                    orgHandler = positionReached;
                    handler = (EventHandler)Delegate.Combine(orgHandler, value);
                }
                while (orgHandler != System.Threading.Interlocked.CompareExchange(ref positionReached, handler, orgHandler));
            }
            remove
            {
                EventHandler handler;
                EventHandler orgHandler;

                do
                {
                    orgHandler = positionReached;
                    handler = (EventHandler)Delegate.Remove(orgHandler, value);
                }
                while (orgHandler != System.Threading.Interlocked.CompareExchange(ref positionReached, handler, orgHandler));
            }
        }

        public uint SamplePosition
        {
            get { return samplePosition; }
        }

        public bool PositionIsPassed
        {
            get { return positionIsPassed; }
        }

        public TimeSpan Duration
        {
            get { return duration; }
        }

        internal PositionNotificationHandle(uint samplePosition, TimeSpan duration)
        {
            this.samplePosition = samplePosition;
            this.duration = duration;
        }

        internal void CheckPosition(ISynchronizeInvoke eventSynchronizer, uint curPos)
        {   
            // Once announced, the handle stays quiet until the position moves back below the
            // target.
            if (positionIsPassed)
            { 
                if (curPos >= samplePosition)
                {
                    // No need to announce again.
                    return;
                }
                else
                {
                    // Bring this to true, when the position is back.
                    positionIsPassed = false;
                }
            }

            if (curPos >= samplePosition)
            {
                // Without handlers the passed flag stays false, so a handler added later fires on
                // the next check if still past the target.
                if (positionReached != null)
                {
                    positionIsPassed = true;
                    // DontSynchronizeInvoke forces a direct call on the checking thread even when
                    // a synchronizer exists.
                    if (eventSynchronizer == null || DontSynchronizeInvoke)
                    {
                        positionReached(this, EventArgs.Empty);
                    }
                    else
                    {
                        // BeginInvoke posts the call without waiting for handlers to run.
                        eventSynchronizer.BeginInvoke(positionReached, new object[] { this, EventArgs.Empty });
                    }
                }
            }
        }

        public void Dispose()
        {
            // Dropping all handlers stops any further raises.
            positionReached = null;
        }
    }
}
