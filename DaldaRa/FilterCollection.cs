/*
 * Chains ISoundFilter instances into a pipeline that itself acts as one ISoundFilter. The first
 * filter takes the collection's input format, each later filter takes its predecessor's output
 * format, and the last filter's output is the collection's output. Add, Insert, Remove and Clear
 * rewire these formats and raise OutputFormatChanged when the chain's output may differ. A handler
 * subscribed on each member relays that member's format changes downstream. Apply pumps data
 * through the stages using two reused memory streams, and the length and sample-count queries fold
 * forwards or backwards over the chain. SuspendOutputFormatChange and ResumeOutputFormatChange
 * collapse notifications into at most one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace DaldaRa
{
    /// <summary>
    /// Collection of <see cref="ISoundFilter"/>.
    /// </summary>
    public class FilterCollection : IList<ISoundFilter>, ISoundFilter
    {
        /// <summary>
        /// Order is pipeline order: index 0 receives the collection's input.
        /// </summary>
        private List<ISoundFilter> filters = new List<ISoundFilter>();

        /// <summary>
        /// Search the element and return it index. If not found, -1 is returned.
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public int IndexOf(ISoundFilter item)
        {
            return filters.IndexOf(item);
        }

        /// <summary>
        /// Removes element at the specified index.
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // The item is read before removal so that its input format can be handed to its
            // successor, closing the gap. For example, removing B from A→B→C feeds C with B's
            // input, which is A's output.
            ISoundFilter oldItem = filters[index];
            oldItem.OutputFormatChanged -= new EventHandler(item_OutputFormatChanged);
            filters.RemoveAt(index);
            if (index < filters.Count)
            {
                // Any change this causes in the chain's output reaches the collection only through
                // the successor's own OutputFormatChanged subscription.
                filters[index].SetInputFormat(oldItem.InputFormat);
            }
            else
            {
                // The removed filter was last, so the chain's output falls back to that filter's
                // input format. The event fires only if the filter had converted the format.
                if (!oldItem.InputFormat.Equals(oldItem.OutputFormat))
                {
                    OnOutputFormatChanged(System.EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Accesses to the ITem at the specific index.
        /// </summary>
        public ISoundFilter this[int index]
        {
            get
            {
                return filters[index];
            }
            set
            {
                // The setter throws, so members can only change through Insert and Remove, which
                // keep formats and subscriptions wired.
                throw new NotSupportedException("Changing at item in filter collection is not supported.");
            }
        }

        /// <summary>
        /// Inserts a new item before the specific index.
        /// </summary>
        public void Insert(int index, ISoundFilter item)
        {
            filters.Insert(index, item);
            // This is the only filter, so it takes the collection's input format. The chain's
            // output changes only if the filter converts that format.
            if (filters.Count == 1)
            {
                item.SetInputFormat(inputSampleFormat);
                WaveFormat of = item.InputFormat;

                if (!of.Equals(item.OutputFormat))
                {
                    OnOutputFormatChanged(System.EventArgs.Empty);
                }
            }
            else if (index == filters.Count - 1)
            {
                item.SetInputFormat(filters[index - 1].OutputFormat);
                WaveFormat of = item.InputFormat;

                if (!of.Equals(item.OutputFormat))
                {
                    OnOutputFormatChanged(System.EventArgs.Empty);
                }
            }
            else if (index == 0)
            {
                item.SetInputFormat(inputSampleFormat);
                filters[index + 1].SetInputFormat(item.OutputFormat);
            }
            else
            {
                // Middle position: the item is fed by its predecessor, and the event fires if the
                // item changes the format it receives.
                item.SetInputFormat(filters[index - 1].OutputFormat);
                if (!item.InputFormat.Equals(item.OutputFormat))
                {
                    OnOutputFormatChanged(System.EventArgs.Empty);
                }                
            }
            // The item is subscribed after its formats are set, so format changes caused by the
            // SetInputFormat calls above are not relayed by this handler.
            item.OutputFormatChanged += new EventHandler(item_OutputFormatChanged);
        }

        /// <summary>
        /// Appends a new item at the end of collection.
        /// </summary>
        /// <param name="item"></param>
        public void Add(ISoundFilter item)
        {
            ICollection<ISoundFilter> thisFilter = filters;
            // The output is captured before the add, so the comparison below detects whether
            // appending changed the chain's output.
            WaveFormat lastFormat = OutputFormat;

            thisFilter.Add(item);
            // A first filter added to an empty collection takes the collection's input format.
            if (filters.Count > 1)
            {
                item.SetInputFormat(filters[filters.Count - 2].OutputFormat);
            }
            else
            {
                item.SetInputFormat(inputSampleFormat);
            }

            if (!item.OutputFormat.Equals(lastFormat))
            {
                OnOutputFormatChanged(System.EventArgs.Empty);
            }

            item.OutputFormatChanged += new EventHandler(item_OutputFormatChanged);
        }

        /// <summary>
        /// Determines whether the collection contains the specific item. Reference comparision is used.
        /// </summary>
        public bool Contains(ISoundFilter item)
        {
            ICollection<ISoundFilter> thisFilter = filters;
            return thisFilter.Contains(item);
        }

        /// <summary>
        /// Adds the specified sound filter to collection and check if there is
        /// another filter with the same reference; if so, it rejects.
        /// </summary>
        public bool UniquelyAdd(ISoundFilter item)
        {
            // List.Contains compares with the filters' Equals. A rejected duplicate leaves formats
            // and events untouched.
            if (Contains(item))
            {
                return false;
            }
            else
            {
                Add(item);
                return true;
            }
        }

        /// <summary>
        /// Inserts the specified sound filter into the collection at the 
        /// specified index and checks if there is another filter with the
        /// same reference; if so, it rejects.
        /// </summary>
        public bool UniquelyInsert(int index, ISoundFilter item)
        {
            if (Contains(item))
            {
                return false;
            }
            else
            {
                Insert(index, item);
                return true;
            }
        }

        void ICollection<ISoundFilter>.CopyTo(ISoundFilter[] array, int arrayIndex)
        {
            ICollection<ISoundFilter> thisFilter = filters;
            thisFilter.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Count of elements in the collection.
        /// </summary>
        public int Count
        {
            get { return filters.Count; }
        }

        bool ICollection<ISoundFilter>.IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the specifed item from the collection.
        /// </summary>
        public bool Remove(ISoundFilter item)
        {
            // Only the first occurrence is removed.
            int index = filters.IndexOf(item);
            if (index == -1)
            {
                return false;
            }
            else
            {
                RemoveAt(index);
                return true;
            }
        }

        /// <summary>
        /// Removes all element from the list.
        /// </summary>
        public void Clear()
        {
            // An empty collection returns at once without raising an event.
            if (filters.Count == 0)
                return;
            // After clearing, the output becomes inputSampleFormat, so the old output is kept for
            // comparison.
            WaveFormat lastFormat = OutputFormat;

            // Unsubscribing first stops cleared filters from calling back into this collection.
            foreach (ISoundFilter filter in filters)
            {
                filter.OutputFormatChanged -= new EventHandler(item_OutputFormatChanged);
            }
            filters.Clear();

            if (!inputSampleFormat.Equals(lastFormat))
            {
                OnOutputFormatChanged(System.EventArgs.Empty);
            }
        }

        IEnumerator<ISoundFilter> IEnumerable<ISoundFilter>.GetEnumerator()
        {
            IEnumerable<ISoundFilter> thisFilters = filters;
            return thisFilters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            IEnumerable thisFilters = filters;
            return thisFilters.GetEnumerator();
        }

        /// <summary>
        /// Relays a member's format change. A middle filter re-feeds its successor, whose own
        /// handler continues the relay. Only a change in the last filter raises the collection's
        /// event.
        /// </summary>
        private void item_OutputFormatChanged(object sender, EventArgs e)
        {            
            ISoundFilter thisFilter = (ISoundFilter)sender;
            // IndexOf finds the first occurrence of the sender.
            int index = IndexOf(thisFilter);

            if (index < Count - 1)
            {
                filters[index + 1].SetInputFormat(thisFilter.OutputFormat);
            }

            if (index == Count - 1)
            {
                OnOutputFormatChanged(System.EventArgs.Empty);
            }
        }

        #region ISoundFilter Members

        /// <summary>
        /// Folds front to back, each filter mapping its input length to its output length. With no
        /// filters, the input length is returned unchanged.
        /// </summary>
        public long QueryOutputLength(long inputLength)
        {
            foreach (ISoundFilter filter in filters)
            {
                inputLength = filter.QueryOutputLength(inputLength);
            }
            return inputLength;
        }

        /// <summary>
        /// Folds back to front: the last filter turns the desired output length into its required
        /// input, which then becomes the previous filter's output, and so on.
        /// </summary>
        public long QueryInputLength(long outputLength)
        {
            for (int i = filters.Count - 1; i >= 0; i--)
            {
                outputLength = filters[i].QueryInputLength(outputLength);
            }
            return outputLength;
        }

        /// <summary>
        /// Same backward fold as QueryInputLength, in sample counts.
        /// </summary>
        public uint QueryInputSampleCount(uint outputSampleCount)
        {
            for (int i = filters.Count - 1; i >= 0; i--)
            {
                outputSampleCount = filters[i].QueryInputSampleCount(outputSampleCount);
            }
            return outputSampleCount;
        }

        /// <summary>
        /// Same forward fold as QueryOutputLength, in sample counts.
        /// </summary>
        public uint QueryOutputSampleCount(uint inputSampleCount)
        {
            foreach (ISoundFilter filter in filters)
            {
                inputSampleCount = filter.QueryOutputSampleCount(inputSampleCount);
            }
            return inputSampleCount;
        }

        /// <summary>
        /// Sets the WaveFormat of the sample block to be input
        /// </summary>
        public void SetInputFormat(WaveFormat inputSampleFormat)
        {
            // An equal format returns early, with no rewiring and no event.
            if (this.inputSampleFormat.Equals(inputSampleFormat))
                return;

            // The old output is captured first, so the event fires only when the new input
            // actually alters the chain's result.
            WaveFormat lastFormat = OutputFormat;
            this.inputSampleFormat = inputSampleFormat;
            SetFiltersInputFormats();

            if (!lastFormat.Equals(OutputFormat))
            {
                OnOutputFormatChanged(System.EventArgs.Empty);
            }
        }

        /// <summary>
        /// Apply the filter to the input sample block stream. Returns the number of bytes output.
        /// </summary>
        public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
        {
            int lenOut;
            // Apply shares instance scratch state (internalBuffer, the counters and the memory
            // streams), so concurrent calls are serialized on this object.
            lock (this)
            {
                if (filters.Count == 0)
                {
                    // With no filters, the byte count comes from BlockAlign, so a zero value is
                    // rejected rather than copying nothing.
                    if (inputSampleFormat.BlockAlign == 0)
                    {
                        throw new InvalidOperationException("Cannot Apply filter when there no filter is added to filter collection, please add one or more filters or set InputFormat property for neutral.");
                    }
                    else
                    {
                        // Pass-through mode copies whole blocks: for example, 1024 blocks at a
                        // BlockAlign of 4 gives 4096 bytes.
                        bytesToRead = inputSampleBlockCountToProcess * inputSampleFormat.BlockAlign;
                        if (internalBuffer == null || internalBuffer.Length < bytesToRead)
                        {
                            internalBuffer = new byte[bytesToRead];
                        }
                        totalBytesRead = 0;
                        // len starts at 1 only to enter the loop. Reading stops when the full
                        // count arrives or Read returns 0 at the end of input.
                        len = 1;
                        while (len > 0 && totalBytesRead < bytesToRead)
                        {
                            len = input.Read(internalBuffer, totalBytesRead, bytesToRead - totalBytesRead);
                            totalBytesRead += len;
                        }
                        // Only the bytes actually read are written, so a short input yields a
                        // short output.
                        output.Write(internalBuffer, 0, totalBytesRead);
                        return totalBytesRead;
                    }
                }
                else if (filters.Count == 1)
                {
                    // A single filter writes straight to the caller's stream, with no intermediate
                    // copy.
                    return filters[0].Apply(input, output, inputSampleBlockCountToProcess);
                }

                // The streams are created on the first multi-filter call, sized from that call.
                // MemoryStream grows later if needed.
                if (memStream1 == null)
                {
                    memStream1 = new MemoryStream(inputSampleBlockCountToProcess * inputSampleFormat.BlockAlign);
                    memStream2 = new MemoryStream(inputSampleBlockCountToProcess * inputSampleFormat.BlockAlign);
                }

                // The formats are reconnected before every run, so each stage sees its
                // predecessor's current output format.
                SetFiltersInputFormats();

                // The first stage writes into memStream1, and its return value becomes the count
                // passed to the next stage.
                len = filters[0].Apply(input, memStream1, inputSampleBlockCountToProcess);
                // For each middle stage: rewind memStream1, process it into memStream2, empty
                // memStream1, then swap them, so memStream1 always holds the latest output. With
                // three filters, filter 1 reads the first stage's output and the swap leaves its
                // result in memStream1 for filter 2.
                for (int i = 1; i < filters.Count - 1; i++)
                {
                    memStream1.Seek(0, SeekOrigin.Begin);
                    len = filters[i].Apply(memStream1, memStream2, len);
                    memStream1.SetLength(0);
                    tempStream = memStream1;
                    memStream1 = memStream2;
                    memStream2 = tempStream;
                }
                // The last stage reads the final intermediate data and writes to the caller's
                // stream. memStream1 is emptied so the next call starts clean.
                memStream1.Seek(0, SeekOrigin.Begin);
                lenOut = filters[filters.Count - 1].Apply(memStream1, output, len);
                memStream1.SetLength(0);

                return lenOut;
            }
        }

        /// <summary>
        /// WaveFormat of input sample block stream.
        /// </summary>
        public WaveFormat InputFormat
        {
            get { return inputSampleFormat; }
        }

        /// <summary>
        /// WaveFormat of output sample block stream.
        /// </summary>
        public WaveFormat OutputFormat
        {
            get
            {
                if (filters.Count == 0)
                {
                    return inputSampleFormat;
                }
                else
                {
                    // Reading this property calls SetInputFormat on every filter before returning
                    // the last one's output.
                    SetFiltersInputFormats();
                    return filters[filters.Count - 1].OutputFormat;
                }
            }
        }

        /// <summary>
        /// Walks front to back, feeding each filter its predecessor's output format.
        /// </summary>
        private void SetFiltersInputFormats()
        {
            if (filters.Count == 0)
                return;

            filters[0].SetInputFormat(inputSampleFormat);
            for (int i = 1; i < filters.Count; i++)
            {
                filters[i].SetInputFormat(filters[i - 1].OutputFormat);
            }
        }

        #endregion

        #region ISoundFilterOutputFormatChange Members

        public event EventHandler OutputFormatChanged;

        protected virtual void OnOutputFormatChanged(EventArgs e)
        {
            // While suspended, events are dropped rather than queued.
            if (!outputFormatChangeSuspend)
            {
                if (OutputFormatChanged != null)
                {
                    OutputFormatChanged(this, e);
                }
            }
        }

        public void SuspendOutputFormatChange()
        {
            // This snapshot is what Resume compares against, so several changes in between yield
            // at most one event.
            outputFormatOnSuspend = OutputFormat;
            outputFormatChangeSuspend = true;
        }

        public void ResumeOutputFormatChange()
        {
            // The flag is cleared before the comparison, so the event raised below is not
            // swallowed.
            outputFormatChangeSuspend = false;
            if (!OutputFormat.Equals(outputFormatOnSuspend))
            {
                OnOutputFormatChanged(System.EventArgs.Empty);
            }
        }

        #endregion

        #region internal fields and members
        private WaveFormat inputSampleFormat;
        private byte[] internalBuffer;
        /// <summary>
        /// These are scratch values used only inside Apply while holding the lock.
        /// </summary>
        private int totalBytesRead, bytesToRead, len;
        /// <summary>
        /// tempStream exists only to swap the two intermediate streams.
        /// </summary>
        private MemoryStream memStream1, memStream2, tempStream;
        private bool outputFormatChangeSuspend;
        private WaveFormat outputFormatOnSuspend;
        #endregion
    }    
}
