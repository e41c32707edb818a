using System;
using System.IO;

#region Auto-Documentation Comments

///<genType>
///    <group>
///        <items>
///            <item>PlayItem Class</item>
///            <item>LivePlayItem Class</item>
///        </items>
///    </group>
///    <summary>Audio Media Classes</summary>
///    <overview>
///        These are the basic classes for playing or processing audio. <p/>
///        A PlayItem is the concept of something that is having a timeline and can be positionable (Such as a file), but a LivePlayItem
///        is an item that contains stream of samples that has not determined length (or the action cannot/shoult not be taken)
///        and it is always playing in real-time.
///    </overview>
///</genType>

#endregion Auto-Documentation Comments
namespace DaldaRa
{
    #region Auto-Documentation Comments

    ///<genType>
    ///    <class hierarchy="Child" isTellodo="true" generateTelodoClassFile="true">
    ///        <summary>Represents a media item that can be played back on an <see cref="AsioChannel"/>.</summary>
    ///        <overview>
    ///            Create an instance of this class to play an audio file through an AsioChannel.
    ///        </overview>
    ///        <related name="AsioChannel Class"/>
    ///        <related name="DaldaRaEngine Class"/>
    ///    </class>
    ///    <group>Audio Media Classes</group>
    ///</genType>

    #endregion Auto-Documentation Comments
    public class PlayItem
    {
        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="PlayItem"/> class.</summary>
        ///
        ///    <param name="uri">
        ///        <summary>Full URI of the file to parse</summary>
        ///    </param>
        ///
        ///    <overview>
        ///        Initializes an instance of the DaldaRa.PlayItem class for a given <see cref="MediaURI"/>. oh this
        ///        is with no markin markout
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public PlayItem(MediaURI uri)
            : this(uri, 0, uint.MaxValue)
        { }

        /// <summary>
        /// Source URI; for the stream and sample-stream constructors it stays at its default, which
        /// CloseIfCanReopen reads as "cannot reopen".
        /// </summary>
        MediaURI uri;
        /// <summary>
        /// Mark points are kept as input-sample indexes, before filtering; the public properties
        /// convert them through the filter chain on every read and write.
        /// </summary>
        uint markInSamplePos;
        /// <summary>
        /// uint.MaxValue means "no mark out"; MarkOutSamplePos clamps it to originalSampleCount on
        /// read.
        /// </summary>
        uint markOutSamplePos = uint.MaxValue;
        /// <summary>
        /// Length of the unfiltered source in input samples, set when the media is processed; it
        /// stays 0 for live items.
        /// </summary>
        uint originalSampleCount;
        bool loop;
        bool isLive;
        FilterCollection filters = new FilterCollection();
        Stream sampleStream;
        Stream mediaStream;
        IMediaFormatInfo _mediaInfo;
        FilteredStream filteredSampleStream;
        bool isMediaProcessed;
        System.Collections.Generic.List<PositionNotificationHandle> notifications = new System.Collections.Generic.List<PositionNotificationHandle>();
        TimeSpan fadeInDuration = TimeSpan.Zero;
        TimeSpan fadeOutDuration = TimeSpan.Zero;

        /// <summary>
        /// TimeSpan.MinValue marks "no time mark given"; time marks can only become sample indexes
        /// once the sample rate is known after ProcessMedia.
        /// </summary>
        TimeSpan ctorMarkin = TimeSpan.MinValue;
        TimeSpan ctorMarkout = TimeSpan.MinValue;

        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="PlayItem"/> class.</summary>
        ///
        ///    <param name="uri"><summary>Full URI of the file to parse</summary></param>
        ///    <param name="markInSamplePos"><summary>Index of the sample in the original stream on which the play begins.</summary></param>
        ///    <param name="markOutSamplePos"><summary>Index of the sample in the original stream on which the play ends.</summary></param>
        ///
        ///    <overview>
        ///        Initializes an instance of the DaldaRa.PlayItem class for a given <see cref="MediaURI"/>.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public PlayItem(MediaURI uri, uint markInSamplePos, uint markOutSamplePos)
        {
            // An empty range is rejected, so mark in must be strictly below mark out. The default
            // range 0..uint.MaxValue always passes.
            if (markInSamplePos >= markOutSamplePos)
            {
                throw new ArgumentException("Markout value must be greater than Markin.", "markOutSamplePos");
            }

            this.markInSamplePos = markInSamplePos;
            this.markOutSamplePos = markOutSamplePos;
            this.uri = uri;
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="PlayItem"/> class.</summary>
        ///
        ///    <param name="uri"><summary>Full URI of the file to parse</summary></param>
        ///    <param name="markIn"><summary>Time point in the original stream on which the play begins.</summary></param>
        ///    <param name="markOut"><summary>Time on which the original match ends.</summary></param>
        ///
        ///    <overview>
        ///        Initializes an instance of the DaldaRa.PlayItem class for a given <see cref="MediaURI"/>.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public PlayItem(MediaURI uri, TimeSpan markIn, TimeSpan markOut)
        {
            // These checks run before any parse, so only the sign and order of the times can be
            // checked here. A mark beyond the media length is not caught.
            if (markIn < TimeSpan.Zero)
            {
                throw new ArgumentException("MarkIn value must be positive", "markIn");
            }

            if (markOut < TimeSpan.Zero)
            {
                throw new ArgumentException("MarkOut value must be positive", "markOut");
            }

            if (markIn >= markOut)
            {
                throw new ArgumentException("Markout value must be greater than Markin.", "markOut");
            }

            // The times are only stored here and are turned into sample indexes by
            // ApplyCtorMarkInOutIfAvailable after ProcessMedia.
            ctorMarkin = markIn;
            ctorMarkout = markOut;
            this.uri = uri;
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="PlayItem"/> class.</summary>
        ///
        ///    <param name="mediaStream"><summary>Stream that is containing encoded media.</summary></param>
        ///
        ///    <overview>
        ///        Initializes an instance of the DaldaRa.PlayItem class using the given binary stream.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public PlayItem(Stream mediaStream)
            : this(mediaStream, 0, uint.MaxValue)
        {
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="PlayItem"/> class.</summary>
        ///
        ///    <param name="mediaStream"><summary>Stream that is containing encoded media.</summary></param>
        ///    <param name="markInSamplePos"><summary>Index of the sample in the original stream on which the play begins.</summary></param>
        ///    <param name="markOutSamplePos"><summary>Index of the sample in the original stream on which the play ends.</summary></param>
        ///
        ///    <overview>
        ///        Initializes an instance of the DaldaRa.PlayItem class using the given binary stream.
        ///    </overview>
        ///</genType>

            #endregion Auto-Documentation Comments
        public PlayItem(Stream mediaStream, uint markInSamplePos, uint markOutSamplePos)
        {
            // The range is checked before the null check, so a null stream with a bad range raises
            // ArgumentException and not ArgumentNullException.
            if (markInSamplePos >= markOutSamplePos)
            {
                throw new ArgumentException("Markout value must be greater than Markin.", "markOutSamplePos");
            }

            if (mediaStream == null)
            {
                throw new ArgumentNullException("mediaStream");
            }
            this.markInSamplePos = markInSamplePos;
            this.markOutSamplePos = markOutSamplePos;
            this.mediaStream = mediaStream;
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="PlayItem"/> class.</summary>
        ///
        ///    <param name="mediaStream"><summary>Stream that is containing encoded media.</summary></param>
        ///    <param name="markIn"><summary>Time point in the original stream on which the play begins.</summary></param>
        ///    <param name="markOut"><summary>Time on which the original match ends.</summary></param>
        ///
        ///    <overview>
        ///        Initializes an instance of the DaldaRa.PlayItem class using the given binary stream.
        ///    </overview>
        ///</genType>
        #endregion Auto-Documentation Comments
        public PlayItem(Stream mediaStream, TimeSpan markIn, TimeSpan markOut)
        {
            // Same order of checks as the URI overload; the stream itself is only checked after
            // the times.
            if (markIn < TimeSpan.Zero)
            {
                throw new ArgumentException("MarkIn value must be positive", "markIn");
            }

            if (markOut < TimeSpan.Zero)
            {
                throw new ArgumentException("MarkOut value must be positive", "markOut");
            }

            if (markIn >= markOut)
            {
                throw new ArgumentException("Markout value must be greater than Markin.", "markOut");
            }

            if (mediaStream == null)
            {
                throw new ArgumentNullException("mediaStream");
            }

            // These marks are converted only if ProcessMedia runs past its early exits, which can
            // happen only when a URI is set.
            ctorMarkin = markIn;
            ctorMarkout = markOut;
            this.mediaStream = mediaStream;
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="PlayItem"/> class using a stream of samples rather than a single file.</summary>
        ///
        ///    <param name="sampleStream"><summary>Stream that is containing audio samples.</summary></param>
        ///    <param name="format"><summary>Format of the samples provided by the <paramref name="sampleStream"/>.</summary></param>
        ///
        ///    <overview>
        ///        Initializes an instance of the DaldaRa.PlayItem class using the stream of samples.¶
        ///        This way you'll have the great chance of using MSTP filters for DSP.¶
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public PlayItem(Stream sampleStream, WaveFormat format)
            : this(sampleStream, format, 0, uint.MaxValue)
        {
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="PlayItem"/> class using a stream of samples rather than a single file.</summary>
        ///
        ///    <param name="sampleStream"><summary>Stream that is containing audio samples.</summary></param>
        ///    <param name="format"><summary>Format of the samples provided by the <paramref name="sampleStream"/>.</summary></param>
        ///    <param name="markInSamplePos"><summary>Index of the sample in the original stream on which the play begins.</summary></param>
        ///    <param name="markOutSamplePos"><summary>Index of the sample in the original stream on which the play ends.</summary></param>
        ///
        ///    <overview>
        ///        Initializes an instance of the DaldaRa.PlayItem class using the stream of samples.¶
        ///        This way you'll have the great chance of using MSTP filters for DSP.¶
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public PlayItem(Stream sampleStream, WaveFormat format, uint markInSamplePos, uint markOutSamplePos)
            : this(sampleStream, format, markInSamplePos, markOutSamplePos, false)
        {
        }

        /// <summary>
        /// Shared by PlayItem and LivePlayItem. Raw samples need no parsing, so the item counts as
        /// processed as soon as it is built.
        /// </summary>
        internal PlayItem(Stream sampleStream, WaveFormat format, uint markInSamplePos, uint markOutSamplePos, bool isLive)
        {
            if (sampleStream == null)
            {
                throw new ArgumentNullException("sampleStream");
            }

            this.isLive = isLive;
            this.markInSamplePos = markInSamplePos;
            this.markOutSamplePos = markOutSamplePos;
            // The input format must be set on the filter chain before the FilteredStream is built
            // over it.
            filters.SetInputFormat(format);

            filteredSampleStream = new FilteredStream(filters, sampleStream, true);

            if (!this.isLive)
            {
                // Live streams can have no known length, so Length is only read for seekable
                // items. Example: 4,800,000 bytes at BlockAlign 4 gives 1,200,000 samples.
                originalSampleCount = (uint)(sampleStream.Length / format.BlockAlign);
            }

            // Any channel count other than 1 is reported as Stereo, and the duration-like argument
            // is passed as a fixed 1.
            _mediaInfo = new WaveFormatInfo((format.Channels == 1 ? Channels.Mono : Channels.Stereo),
                format.BitsPerSample,
                          format.SamplesPerSecond,
                1,
                new Chunk[] { });

            // Set last, after every field that SampleStream and the mark properties read has been
            // filled in.
            isMediaProcessed = true;
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets or sets a user-defined object.</summary>
        ///
        ///    <overview>Gets or sets a user-defined object.</overview>
        ///    <related>ChannelEventArgs Class</related>
        ///</genType>

        #endregion Auto-Documentation Comments
        public object UserData
        {
            get;
            set;
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets a value that indicates whether play item is a single file playback or a real-time float.</summary>
        ///
        ///    <returns>
        ///        <para>
        ///            If this property returns <b>true</b>, then the playitem is of type <see cref="LivePlayItem"/> and is a real time stream; otherwise it is of
        ///            type <see cref="PlayItem"/>, containing media in a seekable stream.
        ///        </para>
        ///    </returns>
        ///
        ///    <overview>
        ///        <para>
        ///            Gets a value that indicates whether play item is a single file playback or a real-time float.
        ///        </para>
        ///    </overview>
        ///<related>PlayItem Class</related>
        ///<related>Channel Class</related>
        ///<related>LivePlayItem Class</related>
        ///
        ///
        ///</genType>
        /// <seealso cref="LivePlayItem"/>

        #endregion Auto-Documentation Comments
        public bool IsLive
        {
            get
            {
                return isLive;
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets the number of samples in the source wave file, factoring-in MarkIn and MarkOut.</summary>
        ///
        ///    <returns>
        ///        <para>If parse is successful, this property returns an unsigned integer containing length of source wave stream..</para>
        ///        <para>Otherwise, this property returns 0.</para>
        ///    </returns>
        ///
        ///    <overview>
        ///        <para>The property gets the <see cref="uint"/> representing the length of the source WAVE data stream. </para>
        ///        <para>This property will return '<b>0</b>' if the media is not yet processed.</para>
        ///    </overview>
        ///    <exception cref="NotSupportedException">Happens when object is a LivePlayItem</exception>
        ///    <related>ChannelEventArgs Class</related>
        ///</genType>
        #endregion Auto-Documentation Comments
        public uint SampleCount
        {
            get
            {
                // Live items have no fixed length, so asking for one throws instead of returning a
                // partial count.
                if (isLive)
                {
                    throw new NotSupportedException("Cannot Get SampleCount of Live Play Item");
                }

                // Before processing there is no stream yet, so the count is 0 rather than an
                // exception.
                if (filteredSampleStream == null)
                {
                    return 0;
                }

                // With no filters the output count equals the input count; otherwise the chain
                // maps it. A resampling filter could change the count, for example.
                if (filters.Count == 0)
                {
                    return (uint)(filteredSampleStream.BaseStream.Length / filters.InputFormat.BlockAlign);
                }
                else
                {
                    return filters.QueryOutputSampleCount((uint)(filteredSampleStream.BaseStream.Length / filters.InputFormat.BlockAlign));
                }
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets the format of the parsed Media.</summary>
        ///
        ///    <returns>
        ///        <para>If parse is successful, this property returns a <see cref="WaveFormat"/> object containing informations about the media.</para>
        ///        <para>Otherwise, this property returns object with all default value or null.</para>
        ///    </returns>
        ///
        ///    <overview>
        ///        <para>Gets the <see cref="WaveFormat"/> which contains information about the parsed media. </para>
        ///        <para><b>Note:</b> If this property is called before Parse() method is called, it will return an object with default values.</para>
        ///    </overview>
        ///
        ///    <related>ChannelEventArgs Class</related>
        ///</genType>
        #endregion Auto-Documentation Comments
        public IMediaFormatInfo MediaInfo
        {
            get
            {
                return _mediaInfo;
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets the duration of the media.</summary>
        ///
        ///    <returns>
        ///        <para>If parse is successful, this property returns a <see cref="System.TimeSpan"/> containing duration of the media.</para>
        ///        <para>Otherwise, this property returns <see cref="System.TimeSpan.Zero"/>.</para>
        ///    </returns>
        ///
        ///    <overview>
        ///        Gets the duration of the media containing markin and markout points.
        ///    </overview>
        ///    <exception cref="NotSupportedException">Happens when object is a LivePlayItem</exception>
        ///    <related>ChannelEventArgs Class</related>
        ///</genType>

        #endregion Auto-Documentation Comments
        public TimeSpan Duration
        {
            get
            {
                if (isLive)
                {
                    throw new NotSupportedException("Cannot Get Duration of Live Play Item");
                }

                if (filteredSampleStream == null)
                {
                    return TimeSpan.Zero;
                }

                // Uses the filtered byte length over the output byte rate, so the length follows
                // the filter chain. Example: 9,600,000 output bytes at 192,000 bytes per second
                // gives 50 seconds. The mark points are not taken into account.
                return TimeSpan.FromSeconds((double)filteredSampleStream.TranslateBaseStreamLen(filteredSampleStream.BaseStream.Length) / filters.OutputFormat.ByteRate);
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>WAVE Stream containing uncompressed samples. May return Null if <see cref="IsMediaProcessed"/> returns <b>False</b>.</summary>
        ///
        ///    <returns>
        ///        <para>If parse is successful, this property returns the <see cref="Stream"/>.</para>
        ///        <para>Otherwise, this property returns null.</para>
        ///    </returns>
        ///
        ///    <overview>
        ///        <para>Gets the sample stream of the audio media. It may return null, if the media has not been processed yet.</para>
        ///    </overview>
        ///
        ///    <related>ChannelEventArgs Class</related>
        ///</genType>

        #endregion Auto-Documentation Comments
        public Stream SampleStream
        {
            get
            {
                // Null means not processed yet; the same flag goes back to false after
                // CloseIfCanReopen.
                if (!isMediaProcessed)
                {
                    return null;
                }
                // The base stream is handed out directly when there are no filters, which skips
                // the FilteredStream layer.
                if (filters.Count > 0)
                {
                    return filteredSampleStream;
                }

                return filteredSampleStream.BaseStream;
            }
        }

        public WaveFormat SampleStreamFormat
        {
            get
            {
                // Before processing a URI item, this is the chain's default format, whose
                // SamplesPerSecond of 0 is what the mark setters test.
                return filters.OutputFormat;
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets or sets a value indicating whether the play should repeat when it reaches the end of thee samples stream.</summary>
        ///
        ///    <returns>
        ///        <para>Whether the play loops at the end of sample stream or not. </para>
        ///    </returns>
        ///
        ///    <overview>
        ///        Gets or sets a value indicating whether the play should repeat when it reaches the end of thee samples stream.
        ///    </overview>
        ///    <exception cref="NotSupportedException">Happens when caller sets <c>true</c>, but underlying object is a <see cref="LivePlayItem"/>.</exception>
        ///    <related>PlayItem Class</related>
        ///    <related>LivePlayItem Class</related>
        ///</genType>

        #endregion Auto-Documentation Comments
        public bool Loop
        {
            get
            {
                return loop;
            }
            set
            {
                // Only turning loop on is refused for live items; setting false always passes.
                if (value && isLive)
                {
                    throw new NotSupportedException("Live play item does not support loop.");
                }

                // The change event fires only on a real change, so repeated sets cost nothing.
                if (loop == value)
                {
                    return;
                }

                loop = value;
                OnLoopChanged(EventArgs.Empty);
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets or sets the sample index of Mark In.</summary>
        ///
        ///    <returns>
        ///        <para>Index of the sample in the original stream on which the play begins.</para>
        ///    </returns>
        ///
        ///    <overview>
        ///        <para>Gets or sets the sample index of <b>Mark In.</b></para>
        ///    </overview>
        ///    <exception cref="NotSupportedException">Happens when object is a <see cref="LivePlayItem"/>.</exception>
        ///    <related>ChannelEventArgs Class</related>
        ///</genType>
        /// <seealso cref="MarkIn"/>
        /// <seealso cref="MarkOutSamplePos"/>

        #endregion Auto-Documentation Comments
        public uint MarkInSamplePos
        {
            get
            {
                if (isLive)
                {
                    // A live item always reports the full range: 0 to uint.MaxValue.
                    return 0;
                }

                // The stored value is an input-sample index and is returned here as an
                // output-sample index.
                return filters.QueryOutputSampleCount(markInSamplePos);
            }

            set
            {
                if (isLive) { throw new NotSupportedException("Live Play Item does not support Mark in/out"); }
                // A sample rate of 0 means the format is not known yet, so the value could not be
                // mapped to samples.
                if (SampleStreamFormat.SamplesPerSecond == 0)
                {
                    throw new InvalidOperationException("Cannot set  Mark In/Out when media is not yet processed.");
                }

                // The value comes in as an output-sample index and is stored as an input-sample
                // index.
                uint markInInputSampleCount = filters.QueryInputSampleCount(value);

                // Unlike the constructors, mark in equal to mark out is accepted here.
                if (markInInputSampleCount > markOutSamplePos)
                {
                    throw new ArgumentException("markin value cannot be greater than markout value.", "value");
                }

                if (this.markInSamplePos == markInInputSampleCount)
                {
                    return;
                }
                // The old value is read through the property before the field is overwritten, so
                // the event gets the old and new output-side positions.
                MarkInOutChangedEventArgs e = new MarkInOutChangedEventArgs(this.MarkInSamplePos, value);
                this.markInSamplePos = markInInputSampleCount;
                OnMarkinChanged(e);
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets or sets the sample index of Mark Out</summary>
        ///
        ///    <returns>
        ///        <para>Index of the sample in the original stream on which the play ends.</para>
        ///    </returns>
        ///
        ///    <overview>
        ///        <para>Gets or sets the sample index of <b>Mark Out.</b></para>
        ///    </overview>
        ///    <exception cref="NotSupportedException">Happens when object is a <see cref="LivePlayItem"/>.</exception>
        ///    <related>ChannelEventArgs Class</related>
        ///</genType>
        /// <seealso cref="MarkIn"/>
        /// <seealso cref="MarkInSamplePos"/>

        #endregion Auto-Documentation Comments
        public uint MarkOutSamplePos
        {
            get
            {
                if (isLive)
                {
                    return uint.MaxValue;
                }

                // The clamp turns the uint.MaxValue "no mark out" into the real end. Before
                // processing, originalSampleCount is 0, so this returns 0.
                return filters.QueryOutputSampleCount(Math.Min(markOutSamplePos, originalSampleCount));
            }

            set
            {
                if (isLive) { throw new NotSupportedException("Live Play Item does not support Mark in/out"); }
                if (SampleStreamFormat.SamplesPerSecond == 0)
                {
                    throw new InvalidOperationException("Cannot set  Mark In/Out when media is not yet processed.");
                }

                // Mapped back to input samples, as for mark in.
                uint markOutInputSampleCount = filters.QueryInputSampleCount(value);

                if (markOutInputSampleCount < markInSamplePos)
                {
                    throw new ArgumentException("markout value cannot be less than markoin value.", "value");
                }

                if (markOutSamplePos == markOutInputSampleCount)
                {
                    return;
                }

                // Reads the old value through the clamping getter, so the event's old value is
                // never above the media length.
                MarkInOutChangedEventArgs e = new MarkInOutChangedEventArgs(this.MarkOutSamplePos, value);

                this.markOutSamplePos = markOutInputSampleCount;
                OnMarkoutChanged(e);
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets or sets the time point of mark in.</summary>
        ///
        ///    <returns>
        ///        <para><see cref="TimeSpan"/> that indicates the point of the stream to being the play.</para>
        ///    </returns>
        ///
        ///    <overview>
        ///        Gets or sets the time point of mark in.
        ///    </overview>
        ///
        ///<related>PlayItem Class</related>
        ///<related>Channel Class</related>
        ///<related>LivePlayItem Class</related>
        ///<related>PlayItem.MarkInSamplePos</related>
        ///
        ///
        ///</genType>

        #endregion Auto-Documentation Comments
        public TimeSpan MarkIn
        {
            get
            {
                // Converts output samples to time using the output rate. Example: 96,000 samples
                // at 48,000 Hz gives 2 seconds.
                return TimeSpan.FromSeconds((double)MarkInSamplePos / SampleStreamFormat.SamplesPerSecond);
            }
            set
            {
                if (SampleStreamFormat.SamplesPerSecond == 0)
                {
                    throw new InvalidOperationException("Cannot set  Mark In/Out when media is not yet processed.");
                }

                // The fraction is truncated. Example: 1.5 seconds at 44,100 Hz gives sample
                // 66,150.
                MarkInSamplePos = (uint)(value.TotalSeconds * SampleStreamFormat.SamplesPerSecond);
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets or sets the time point of mark out.</summary>
        ///
        ///    <returns>
        ///        <para><see cref="TimeSpan"/> that indicates the point of the stream to stop the play.</para>
        ///    </returns>
        ///
        ///    <overview>
        ///        Gets or sets the time point of mark out.
        ///    </overview>
        ///
        ///<related>PlayItem Class</related>
        ///<related>Channel Class</related>
        ///<related>LivePlayItem Class</related>
        ///<related>PlayItem.MarkInSamplePos</related>
        ///
        ///
        ///</genType>

        #endregion Auto-Documentation Comments
        public TimeSpan MarkOut
        {
            get
            {
                return TimeSpan.FromSeconds((double)MarkOutSamplePos / SampleStreamFormat.SamplesPerSecond);
            }
            set
            {
                // TimeSpan.MaxValue means "no mark out". It skips the rate check, because its
                // seconds times the rate would not fit in a uint.
                if (value == TimeSpan.MaxValue)
                {
                    MarkOutSamplePos = uint.MaxValue;
                    return;
                }

                if (SampleStreamFormat.SamplesPerSecond == 0)
                {
                    throw new InvalidOperationException("Cannot set  Mark In/Out when media is not yet processed.");
                }

                // A time past about 89,000 seconds at 48,000 Hz goes beyond uint range before the
                // cast.
                MarkOutSamplePos = (uint)(value.TotalSeconds * SampleStreamFormat.SamplesPerSecond);
            }
        }
        public MediaURI MediaURI
        {
            get
            {
                return uri;
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets or sets the fade-in duration. This value usually should be between 0 ~ 5 seconds.</summary>
        ///
        ///    <returns>
        ///        <para>
        ///            Returns a <see cref="TimeSpan"/> structure that containing duration of the fade-in move のwhen the <see cref="PlayItem"/> is appended to a <see cref="Channel"/>.
        ///        </para>
        ///    </returns>
        ///
        ///    <overview>
        ///        Gets or sets the fade-in duration. This value usually should be between 0 ~ 5 seconds.
        ///    </overview>
        ///<related>PlayItem Class</related>
        ///<related>Channel Class</related>
        ///<related>LivePlayItem Class</related>
        ///
        ///
        ///</genType>

        #endregion Auto-Documentation Comments
        public TimeSpan FadeInDuration
        {
            get
            {
                return fadeInDuration;
            }
            set
            {
                // Nothing checks the range here; the 0 to 5 second range in the doc comment is
                // only advice.
                if (value == fadeInDuration)
                {
                    return;
                }

                fadeInDuration = value;
                OnFadeInDurationChanged(EventArgs.Empty);
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets or sets the fade-out duration. This value usually should be between 0 ~ 5 seconds.</summary>
        ///
        ///    <returns>
        ///        <para>
        ///            Returns a <see cref="TimeSpan"/> structure that containing duration of the fade-out move of the <see cref="PlayItem"/> when the it is about to be removed from a <see cref="Channel"/>.
        ///        </para>
        ///    </returns>
        ///
        ///    <overview>
        ///        Gets or sets the fade-out duration. This value usually should be between 0 ~ 5 seconds.
        ///    </overview>
        ///<related>PlayItem Class</related>
        ///<related>Channel Class</related>
        ///<related>LivePlayItem Class</related>
        ///
        ///
        ///</genType>

        #endregion Auto-Documentation Comments
        public TimeSpan FadeOutDuration
        {
            get
            {
                return fadeOutDuration;
            }
            set
            {
                if (value == fadeOutDuration)
                {
                    return;
                }

                fadeOutDuration = value;
                OnFadeOutDurationChanged(EventArgs.Empty);
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Occurs when markin point is changed either because of parse or user's request.</summary>
        ///
        ///    <overview>
        ///        Occurs when markin point is changed either because of parse or user's request.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public event EventHandler<MarkInOutChangedEventArgs> MarkinChanged;

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Occurs when markout point is changed either because of parse or user's request.</summary>
        ///
        ///    <overview>
        ///        Occurs when markout point is changed either because of parse or user's request.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public event EventHandler<MarkInOutChangedEventArgs> MarkoutChanged;

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Occurs when fade in duration changes.</summary>
        ///
        ///    <overview>
        ///        Occurs when fade in duration changes.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public event EventHandler FadeInDurationChanged;

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Occurs when fade out duration changes.</summary>
        ///
        ///    <overview>
        ///        Occurs when fade out duration changes.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public event EventHandler FadeOutDurationChanged;

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Occurs when loop propert changes.</summary>
        ///
        ///    <overview>
        ///        Occurs when loop propert changes.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public event EventHandler LoopChanged;

        /// <summary>
        /// Handlers run on the thread that set the mark, with no synchronizer.
        /// </summary>
        protected virtual void OnMarkoutChanged(MarkInOutChangedEventArgs e)
        {
            if (MarkoutChanged != null)
            {
                MarkoutChanged(this, e);
            }
        }

        protected virtual void OnMarkinChanged(MarkInOutChangedEventArgs e)
        {
            if (MarkinChanged != null)
            {
                MarkinChanged(this, e);
            }
        }

        protected virtual void OnFadeOutDurationChanged(EventArgs e)
        {
            if (FadeOutDurationChanged != null)
            {
                FadeOutDurationChanged(this, e);
            }
        }

        protected virtual void OnFadeInDurationChanged(EventArgs e)
        {
            if (FadeInDurationChanged != null)
            {
                FadeInDurationChanged(this, e);
            }
        }

        /// <summary>
        /// Raised only from the Loop setter after the new value is stored, so handlers see the new
        /// value.
        /// </summary>
        protected virtual void OnLoopChanged(EventArgs e)
        {
            if (LoopChanged != null)
            {
                LoopChanged(this, e);
            }
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Gets a value indicating whether this <see cref="PlayItem"/> has been parsed successfully.</summary>
        ///
        ///    <returns>
        ///        <para>
        ///            Returns <b>True</b> if the media has already parsed; otherwise, it returns <b>False</b>.
        ///        </para>
        ///    </returns>
        ///
        ///    <overview>
        ///        Gets a value indicating whether this <see cref="PlayItem"/> has been parsed successfully.
        ///    </overview>
        ///</genType>

        #endregion Auto-Documentation Comments
        public bool IsMediaProcessed { get { return isMediaProcessed; } }

        /// <summary>
        /// Parses the URI into a sample stream. Parse failures come back as a result object and are
        /// not thrown, except inside the try block, where they are caught and turned into results.
        /// </summary>
        internal ProcessMediaResult ProcessMedia()
        {
            // Do not continue if already processed
            if (isMediaProcessed)
            {
                // An item that has been processed once is never parsed again until
                // CloseIfCanReopen clears the flag.
                return ProcessMediaResult.CreateOK();
            }

            try
            {
                // Check if Input is empty
                if (uri.Equals(MediaURI.Empty))
                {
                    // Stream-built items reach this point with an empty URI and never get parsed
                    // here.
                    return ProcessMediaResult.CreateFailed("Media URI is empty");
                }

                // Create a compatible parser from MediaParserProvider
                IMediaParser parser = MediaParserProvider.GetParser(uri);
                if (parser == null)
                {
                    // Thrown only to be caught below and returned as an "Unknown error." exception
                    // result.
                    throw new NotSupportedException("No parser is registered for media at:" + uri.ToString());
                }

                // Try to parse the media file
                int result = parser.ParseMedia(uri);
                // Any nonzero result is treated as a failure, and the parser's high-level error
                // picks the kind of result.
                if (result != 0)
                {
                    // Failed to parse the media
                    switch (parser.HighLevelParseError)
                    {
                        // Binding to an Interop API failed or Interop API returned unacceptable error code.
                        case ParseHighLevelError.ErrorInMedia:
                            return ProcessMediaResult.CreateFailed(parser.ParseErrorMessage, parser.ParserError);
                        // Format of the Media File or Stream is not supported
                        case ParseHighLevelError.FormatNotSupported:
                            return ProcessMediaResult.CreateFormatError(parser.ParseErrorMessage);
                        case ParseHighLevelError.ErrorInParser:
                            return ProcessMediaResult.CreateException(parser.ParserError, "Error in parser:" + parser.ParseErrorMessage);
                        case ParseHighLevelError.FileNotFound:
                            return ProcessMediaResult.CreateFailed("File not found or URL is unreachable.");
                        default:
                            return ProcessMediaResult.CreateFailed("Failed to parse media due to an unknown reason.", parser.ParserError);
                    }
                }

                //Get the instance of  the actual stream
                sampleStream = parser.GetWaveSampleStream();

                // The filter input format must match the parser's output before the FilteredStream
                // wraps the new stream.
                filters.SetInputFormat(parser.SampleStreamFormat);
                filteredSampleStream = new FilteredStream(filters, sampleStream, true);

                // The length comes from the reported duration, truncated to whole samples.
                // Example: 180.5 seconds at 44,100 Hz gives 7,960,050.
                originalSampleCount = (uint)(parser.MediaFormat.Duration.TotalSeconds * parser.SampleStreamFormat.SamplesPerSecond);
                _mediaInfo = parser.MediaFormat;
                // Must be set before the marks are applied, because that step reads
                // SampleStreamFormat.
                isMediaProcessed = true;

                // The marks are set straight into the fields without range checks or change
                // events.
                ApplyCtorMarkInOutIfAvailable();

                // Media was succesfully processed
                return ProcessMediaResult.CreateOK();
            }

            catch (ReachMediaFailedException ex)
            {
                return ProcessMediaResult.CreateFailed(ex.Message, ex);
            }
            catch (Exception ex)
            {
                return ProcessMediaResult.CreateException(ex, "Unknown error.");
            }
        }

        /// <summary>
        /// Only URI-based items can be parsed again, so only they are closed. Any close error
        /// leaves the item marked as processed and returns false.
        /// </summary>
        internal bool CloseIfCanReopen()
        {
            try
            {
                if (!uri.Equals(MediaURI.Empty))
                {
                    if (mediaStream != null)
                    {
                        mediaStream.Close();
                    }

                    if (sampleStream != null)
                    {
                        sampleStream.Close();
                    }

                    // Cleared so the next ProcessMedia opens the media again instead of returning
                    // early.
                    isMediaProcessed = false;
                    return true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Each handle checks itself against the current position. The list can be changed from
        /// other calls while this loop runs.
        /// </summary>
        internal void CheckNotifications(System.ComponentModel.ISynchronizeInvoke eventSynchronizer, uint samplePos)
        {
            for (int i = 0; i < notifications.Count; i++)
            {
                notifications[i].CheckPosition(eventSynchronizer, samplePos);
            }
        }

        internal bool RemoveFilter(ISoundFilter filter)
        {
            return filters.Remove(filter);
        }

        internal void InsertFilterUniquely(int index, ISoundFilter filter)
        {
            filters.UniquelyInsert(index, filter);
        }

        internal void AddFilter(ISoundFilter filter)
        {
            filters.Add(filter);
        }

        internal void CloseMedia()
        {
            try
            {
                // SampleStream is null before processing; the resulting exception is swallowed,
                // like any close error.
                this.SampleStream.Close();
            }
            catch { }
        }

        private void ApplyCtorMarkInOutIfAvailable()
        {
            if (ctorMarkin != TimeSpan.MinValue)
            {
                // The seconds are truncated to whole samples at the stream rate. Example: 2.25
                // seconds at 48,000 Hz gives 108,000.
                markInSamplePos = (uint)(ctorMarkin.TotalSeconds * SampleStreamFormat.SamplesPerSecond);
            }

            if (ctorMarkout != TimeSpan.MinValue)
            {
                markOutSamplePos = (uint)(ctorMarkout.TotalSeconds * SampleStreamFormat.SamplesPerSecond);
            }
        }

        private PositionNotificationHandle RegisterNotify(uint samplePosition, TimeSpan duration)
        {
            if (isLive)
            {
                throw new NotSupportedException("Live Play Item does not support Notification");
            }

            // The handle keeps both the sample index and the time so either can be reported back.
            PositionNotificationHandle h = new PositionNotificationHandle(samplePosition, duration);
            notifications.Add(h);
            return h;
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Clears Mark Ins and Mark Outs </summary>
        ///
        ///    <overview>
        ///        Remove all markin and markouts.
        ///    </overview>
        ///<related>PlayItem Class</related>
        ///<related>Channel Class</related>
        ///<related>LivePlayItem Class</related>
        ///<related>PlayItem.MarkInSamplePos</related>
        ///
        ///
        ///</genType>

        #endregion Auto-Documentation Comments
        public void ClearMarkinOut()
        {
            // The setters run in this order. If the current mark out is below 0 in input terms
            // this cannot happen, because mark in goes to 0 first. The setters throw on live or
            // unprocessed items.
            MarkInSamplePos = 0;
            MarkOutSamplePos = uint.MaxValue;
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Registers a notification callback for specifid time offset. when the playing has reached the offset, the notification is fired.</summary>
        ///
        ///    <returns>
        ///        <para>A <see cref="PositionNotificationHandle"/> object that represents the newly-registered notification item on the play item.</para>
        ///    </returns>
        ///
        ///    <param name="duration">The offset, on which the notification should be fired.</param>
        ///
        ///    <overview>
        ///        Registers a notification callback for specifid time offset. When the playing has reached the offset, the notification is fired.
        ///    </overview>
        ///    <exception cref="NotSupportedException">Happens when this <see cref="PlayItem"/> object is a <see cref="LivePlayItem"/> object.</exception>
        ///    <exception cref="InvalidOperationException">Happens when this object is not parsed yet.</exception>
        ///<related>PlayItem Class</related>
        ///<related>PlayItem..::.RegisterNotify(UInt32)</related>
        ///<related>PositionNotification..::.UnregisterNotification(PositionNotificationHandle)</related>
        ///
        ///
        ///</genType>
        /// <seealso cref="PositionNotification"/>
        /// <seealso cref="PositionNotification.UnregisterNotification"/>
        /// <seealso cref="PlayItem.RegisterNotify(uint)"/>

        #endregion Auto-Documentation Comments
        public PositionNotificationHandle RegisterNotify(TimeSpan duration)
        {
            if (!isMediaProcessed)
            {
                throw new InvalidOperationException("Cannot Set notification on play item while it is not processed.");
            }

            // Converts time to samples at the output rate. Example: 2,500 ms at 48,000 Hz gives
            // 120,000. The fraction is truncated.
            return RegisterNotify((uint)(duration.TotalMilliseconds * SampleStreamFormat.SamplesPerSecond / 1000), duration);
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Registers a notification callback for specifid sample-index. when the playing has reached specific sample, the notification is fired.</summary>
        ///
        ///    <returns>
        ///        <para>A <see cref="PositionNotificationHandle"/> object that represents the newly-registered notification item on the play item.</para>
        ///    </returns>
        ///
        ///    <param name="samplePosition">The sample-index, on which the notification should be fired.</param>
        ///
        ///    <overview>
        ///        Registers a notification callback for specifid sample-index. when the playing has reached specific sample, the notification is fired.
        ///    </overview>
        ///    <exception cref="NotSupportedException">Happens when this <see cref="PlayItem"/> object is a <see cref="LivePlayItem"/> object.</exception>
        ///    <exception cref="InvalidOperationException">Happens when this object is not parsed yet.</exception>
        ///<related>PlayItem Class</related>
        ///<related>PlayItem..::.RegisterNotify(TimeSpan)</related>
        ///<related>PositionNotification..::.UnregisterNotification(PositionNotificationHandle)</related>
        ///
        ///
        ///</genType>
        /// <seealso cref="PositionNotification"/>
        /// <seealso cref="PositionNotification.UnregisterNotification"/>
        /// <seealso cref="PlayItem.RegisterNotify(TimeSpan)"/>

        #endregion Auto-Documentation Comments
        public PositionNotificationHandle RegisterNotify(uint samplePosition)
        {
            if (!isMediaProcessed)
            {
                throw new InvalidOperationException("Cannot Set notification on play item while it is not processed.");
            }

            // The cast to long keeps samplePosition * 1000 from overflowing before the division.
            return RegisterNotify(samplePosition, TimeSpan.FromMilliseconds(((long)samplePosition * 1000) / SampleStreamFormat.SamplesPerSecond));
        }

        #region Auto-Documentation Comments

        ///<genType memberType="Method">
        ///    <summary>Unregisteres a notification callback with given <see cref="PositionNotificationHandle"/>. </summary>
        ///
        ///    <returns>
        ///        <para>A boolean value indicating whether the caller has successfully disposed the handle.</para>
        ///    </returns>
        ///
        ///    <param name="h">The <see cref="PositionNotificationHandle"/>, returned when the <see cref="RegisterNotify(TimeSpan)"/> was called.</param>
        ///
        ///    <overview>
        ///        Unregisteres a notification callback with given <see cref="PositionNotificationHandle"/>. 
        ///    </overview>
        ///<related>PlayItem Class</related>
        ///<related>PlayItem..::.RegisterNotify(TimeSpan)</related>
        ///<related>PositionNotification..::.UnregisterNotification(PositionNotificationHandle)</related>
        ///
        ///
        ///</genType>
        /// <seealso cref="PositionNotification"/>
        /// <seealso cref="PositionNotification.UnregisterNotification"/>
        /// <seealso cref="PlayItem.RegisterNotify(TimeSpan)"/>
        #endregion Auto-Documentation Comments
        public bool UnregisterNotification(PositionNotificationHandle h)
        {
            // The handle is disposed even if this item never held it, in which case the method
            // returns false.
            h.Dispose();
            return notifications.Remove(h);
        }
    }


    #region Auto-Documentation Comments

    ///<genType>
    ///    <class hierarchy="Child" isTelodo="true" generateTelodoClassFile="true">
    ///        <summary>Represents a live-playable audio media item that gets audio from a stream and pushes the samples to a <see cref="AsioChannel"/>.</summary>
    ///        <overview>
    ///            The class represents a chunk of audio samples that is playing in real-time on an audio output channel.
    ///            Create an instance of the <see cref="PlayItem"/> class to play an audio file on an <see cref="AsioChannel"/>.
    ///        </overview>
    ///        <related name="AsioChannel Class" />
    ///        <related name="PlayItem Class" />
    ///        <related name="DaldaRaEngine Class" />
    ///    </class>
    ///    <group>Audio Media Classes</group>
    ///</genType>

    #endregion Auto-Documentation Comments
    public class LivePlayItem : PlayItem
    {
        #region Auto-Documentation Comments

        ///<genType memberType="Constructor">
        ///    <summary>Initializes a new instance of the <see cref="LivePlayItem"/> class for the given stream of samples that is playing live.
        ///This class cannot be seeked and does not guarantee to have fixed length.</summary>
        ///
        ///    <param name="sampleStream"><summary>Stream object containing samples that should be played in live mode.</summary></param>
        ///    <param name="format"><summary>Format of the Samples contained in this live stream.</summary></param>
        ///
        ///<related name="PlayItem Class" />
        ///
        ///</genType>

        #endregion Auto-Documentation Comments
        public LivePlayItem(Stream sampleStream, WaveFormat format)
            : base(sampleStream, format, 0, uint.MaxValue, true)
        {
            //Nothing to do here, just passing the arguments
        }

    }

    /// <summary>
    /// This is an interface provider feature for volume control via interfaces. Usefull for visual components.
    /// </summary>
    public class VolumeFilter : ISoundFilter, IVolumeable
    {
        private WaveFormat inputFormat;
        private WaveFormat outputFormat;
        private byte[] internalBuffer;
        private int len;
        private short bytesPerSample;
        private float volumeFactor = 1;
        private long sum;
        private long powHolder;

        // These are required to declare this as a Filter
        public void SetInputFormat(WaveFormat inputSampleFormat)
        {
            // The first call compares against the default WaveFormat. An equal format does not
            // raise OutputFormatChanged.
            if (inputFormat.Equals(inputSampleFormat))
            {
                return;
            }

            inputFormat = inputSampleFormat;

            // Volume scaling does not change the format, so output equals input.
            outputFormat = inputSampleFormat;

            // Trigger Event
            if (OutputFormatChanged != null)
            {
                OutputFormatChanged(this, EventArgs.Empty);
            }
        }

        public event EventHandler OutputFormatChanged;
        /// <summary>
        /// A field rather than a local; this and the other scratch fields make one instance unsafe
        /// to call from more than one thread at once.
        /// </summary>
        int bytesToReadFromInput = 0;
        // Method that accepts raw PCM audio stream input and returns adjusted volume PCM audio stream
        public int Apply(Stream input, Stream output, int inputSampleBlockCountToProcess)
        {
            // Copy audio stream data into Byte Array
            // Scale internalBuffer values to lower volume
            // Return the result Audio Stream Data for Output
            bytesToReadFromInput = inputSampleBlockCountToProcess * inputFormat.BlockAlign;
            // Zero blocks returns at once without touching either stream.
            if (bytesToReadFromInput == 0) { return 0; }
            // Assumes whole-byte little-endian PCM, with the top byte of each sample holding the
            // sign.
            bytesPerSample = (short)(inputFormat.BitsPerSample / 8);
            // The buffer only grows. The loop below walks its whole length, which can be larger
            // than the bytes read this call.
            if (internalBuffer == null || internalBuffer.Length < bytesToReadFromInput)
            {
                internalBuffer = new byte[bytesToReadFromInput];
            }
            int totalBytesRead = 0;

            // We should make sure that all the required data is gotten...
            do
            {
                // Keeps reading until the request is met or the stream returns 0, because Read may
                // return fewer bytes than asked for.
                len = input.Read(internalBuffer, totalBytesRead, bytesToReadFromInput - totalBytesRead);
                totalBytesRead += len;
            }
            while (len != 0 && totalBytesRead < bytesToReadFromInput);
            // At a factor of 1 the bytes pass through unchanged, so the scaling cost is skipped.
            if (volumeFactor < 1)
            {
                // This for loop implementation takes care of bit depth
                for (int i = 0; i < internalBuffer.Length; i += bytesPerSample)
                {
                    sum = 0;
                    // From here is the volume control immplementation
                    if (internalBuffer[i + bytesPerSample - 1] >= 128)
                    {
                        // Sample is negative.
                        powHolder = 1;
                        // Rebuilds the unsigned little-endian value. powHolder ends at 2^bits, for
                        // example 65,536 for 16 bits.
                        for (int j = i + bytesPerSample - 1; j >= i; j--)
                        {
                            sum = sum * 256 + internalBuffer[j];
                            powHolder = powHolder * 256;
                        }

                        // powHolder minus sum is the size of the negative sample. It is scaled and
                        // put back into two's complement. Example, 16 bits at a factor of 0.5:
                        // 0xF000 (-4096) becomes 65,536 - 2,048 = 0xF800.
                        sum = powHolder - (int)((powHolder - sum) * volumeFactor);

                        for (int j = i; j < i + bytesPerSample; j++)
                        {
                            // Writes the value back low byte first, which keeps the little-endian
                            // order.
                            internalBuffer[j] = (byte)(sum % 256);
                            sum = sum / 256;
                        }
                    }
                    else
                    {
                        // Sample is positive
                        for (int j = i + bytesPerSample - 1; j >= i; j--)
                        {
                            sum = sum * 256 + internalBuffer[j];
                        }
                        // The whole sample is scaled, as in the negative branch.
                        sum = (int)(sum * volumeFactor);

                        for (int j = i; j < i + bytesPerSample; j++)
                        {
                            internalBuffer[j] = (byte)(sum % 256);
                            sum = sum / 256;
                        }
                    }
                }
            }

            // Only the bytes actually read are written, and partial samples are not trimmed.
            output.Write(internalBuffer, 0, totalBytesRead);
            // A short read at the end of the stream returns fewer blocks than were asked for.
            return totalBytesRead / inputFormat.BlockAlign;
        }

        /// <summary>
        /// The length does not change, so the byte and sample mappings below are identity.
        /// </summary>
        public long QueryOutputLength(long inputByteLength)
        {
            return inputByteLength;
        }

        public long QueryInputLength(long outputByteLength)
        {
            return outputByteLength;
        }

        public WaveFormat InputFormat { get { return inputFormat; } }
        public WaveFormat OutputFormat { get { return outputFormat; } }

        public uint QueryInputSampleCount(uint outputSampleCount)
        {
            return outputSampleCount;
        }

        public uint QueryOutputSampleCount(uint inputSampleCount)
        {
            return inputSampleCount;
        }
        // Simple property returning volume factor between 0 ~ 1
        public float Volume
        {
            get { return volumeFactor; }
            // Only 0 to 1 is accepted, so this filter can cut the level but never raise it.
            set { if (value < 0 || value > 1) { throw new ArgumentException("Invalid Volume value", "value"); } volumeFactor = value; }
        }
        public float DbfsAttenuationVolume
        {
            get
            {
                // Below 0.00001, which is -100 dBFS, a fixed floor is returned, so a factor of 0
                // never reaches Log10.
                if (volumeFactor > 0.00001f)
                {
                    return (float)(20 * Math.Log10(volumeFactor));
                }
                else
                {
                    return -100f;
                }
            }
            set
            {
                // 0 dBFS is accepted and maps to a factor of 1.
                if (value > 0)
                {
                    throw new ArgumentException("DbfsAttenuation only accepts negative values.", "value");
                }
                // Example: -6 dBFS gives about 0.501 and -20 dBFS gives 0.1. Very low values come
                // out close to 0.
                Volume = (float)Math.Pow(10, value / 20);
            }
        }
    }
}
