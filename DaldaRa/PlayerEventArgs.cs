/*
 * Defines event argument types for the player. They cover an item-based base, seeks with sample
 * positions that convert to durations through the sample rate, and cancellable seeking. They also
 * cover load failures, item changes, and errors with an extra message.
 */
using System;

namespace DaldaRa
{
    /// <summary>
    /// Represents event information for the Player's formatRequested, streamLoading and streamLoaded events.
    /// </summary>
    public class PlayerEventArgs: EventArgs
    {
        #region Members

        PlayItem item;

        #endregion

        #region Constructors

        public PlayerEventArgs(PlayItem item)
        {
            this.item = item;
        }

        #endregion

        #region Properties

        public PlayItem Item
        {
            get { return item; }
        }

        #endregion
    }

    public class SeekedEventArgs : PlayerEventArgs
    {
        #region Members

        /// <summary>
        /// Used only to convert the sample positions into TimeSpans.
        /// </summary>
        int samplesPerSecond;

        #endregion

        #region Constructors

        public SeekedEventArgs(PlayItem item, uint previousPos, uint nextPos, int samplesPerSecond)
            : base(item)
        {
            PreviousSamplePosition = previousPos;
            NextSamplePosition = nextPos;
            this.samplesPerSecond = samplesPerSecond;
        }

        #endregion

        #region Properties

        public uint PreviousSamplePosition
        {
            get;
            // Positions can be changed only inside the assembly after construction.
            internal set;
        }

        public uint NextSamplePosition
        {
            get;
            internal set;
        }

        public TimeSpan PrevousPositionDuration
        {
            // For example, 96000 samples at 48000 Hz give 2 seconds; a rate of 0 gives an infinite
            // or NaN value, which TimeSpan.FromSeconds rejects.
            get { return TimeSpan.FromSeconds((double)PreviousSamplePosition / samplesPerSecond); }
        }

        public TimeSpan NextPositionDuration
        {
            get { return TimeSpan.FromSeconds((double)NextSamplePosition / samplesPerSecond); }
        }

        #endregion
    }

    public class SeekingEventArgs : SeekedEventArgs
    {
        #region Constructors

        public SeekingEventArgs(PlayItem item, uint previousPos, uint nextPos, int samplesPerSecond)
            : base(item, previousPos, nextPos, samplesPerSecond)
        {
            // Cancel starts false.
            Cancel = false;
        }

        #endregion

        #region Properties

        public bool Cancel
        {
            get;
            set;
        }

        #endregion
    }

        /// <summary>
        /// Reports a failed load with its process result and the isNextItem flag exactly as given.
        /// </summary>
        public class LoadFailedEventArgs : EventArgs
        {
            #region Constructors

            public LoadFailedEventArgs(PlayItem item, ProcessMediaResult pResult, bool isNextItem)
            {
                this.item = item;
                ProcessResult = pResult;
                IsNextItem = isNextItem;
            }

            #endregion

            #region Members

            PlayItem item;

            #endregion

            #region Properties

            public ProcessMediaResult ProcessResult
            {
                get;
                private set;
            }

            public bool IsNextItem
            {
                get;
                private set;
            }

            public PlayItem Item
            {
                get { return item; }
            }

            #endregion
        }

        /// <summary>
        /// Carries the newly current item and the one before it.
        /// </summary>
        public class PlayItemEventArgs : EventArgs
        {
            #region Members

            PlayItem currentItem;
            PlayItem previousItem;

            #endregion

            #region Constructors

            public PlayItemEventArgs(PlayItem currentItem, PlayItem previousItem)
            {
                this.currentItem = currentItem;
                this.previousItem = previousItem;
            }

            #endregion

            #region Properties

            public PlayItem PreviousItem
            {
                get { return previousItem; }
            }

            public PlayItem CurrentItem
            {
                get { return currentItem; }
            }

            #endregion
        }

        /// <summary>
        /// Carries a caught exception and an extra message describing its context.
        /// </summary>
        public class PlayerErrorEventArgs : EventArgs
        {
            #region Constructors

            public PlayerErrorEventArgs(Exception ex, string moreInfoMessage)
            {
                Exception = ex;
                MoreInfoMessage = moreInfoMessage;
            }

            #endregion

            #region Properties

            public Exception Exception
            {
                get;
                private set;
            }

            public string MoreInfoMessage
            {
                get;
                private set;
            }

            #endregion
        }
}
