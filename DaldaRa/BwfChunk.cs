/*
 * Holds the Broadcast Wave "bext" metadata chunk: description, originator, reference, origination
 * date and time, version and coding history. CreateChunk writes each field at a fixed offset,
 * counted from the chunk start including its 8-byte header. Populate reads the same offsets back.
 * The chunk size is a fixed 602-byte body plus the reserved coding-history length, padded to an
 * even total.
 */
using System;

namespace DaldaRa
{
    [Serializable]
    public class BWFChunk : Chunk
    {
        private DateTime origination;
        private string description = "";
        private string originator = "";
        private string originatorReference = "";
        private short version;
        /// <summary>
        /// Default coding history is one space, matching the minimum reserved length of 1.
        /// </summary>
        private string codingHistory = " ";
        private int codingHistoryLength = 1;
        /// <summary>
        /// Used only to turn the origination time of day into a sample count for the time
        /// reference.
        /// </summary>
        private int sampleRate;

        // CodingHistory is of variable size which must be specified.
        public BWFChunk(int sampleRate)
        {
            ChunkName = "bext";
            this.sampleRate = sampleRate;
        }

        #region Properties

        public int CodingHistoryLength
        {
            get { return codingHistoryLength; }
            set
            {
                // Lengths below 1 are rejected.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException("Min value for BwfCodingHistoryLength is 1");
                }
                codingHistoryLength = value;
            }
        }


        public string Description
        {
            get { return description; }
            set
            {
                // Descriptions longer than 255 characters throw; the value is stored unchanged
                // otherwise.
                if (value.Length > 255)
                {
                    throw new ArgumentException("Invalid Length for description. description's length must be at most 255 charachters.");
                }
                description = value;
            }
        }

        public string OriginatorReference
        {
            get { return originatorReference; }
            set
            {
                if (value.Length > 31)
                {
                    throw new ArgumentException("Invalid Length for originator reference. originator reference's length must be at most 31 charachters.");
                }
                originatorReference = value;
            }
        }

        public string Originator
        {
            get { return originator; }
            set
            {
                if (value.Length > 31)
                {
                    throw new ArgumentException("Invalid Length for originator. originator's length must be at most 31 charachters.");
                }

                originator = value;
            }
        }

        public DateTime Origination
        {
            get { return origination; }
            set { origination = value; }
        }

        public short Version
        {
            get { return version; }
            set { version = value; }
        }

        public string CodingHistory
        {
            get { return codingHistory; }
            set
            {
                // The text must fit the reserved length, so CodingHistoryLength has to be raised
                // before a longer value is set.
                if (value.Length > codingHistoryLength)
                {
                    throw new ArgumentException("Invalid coding history argument. coding history's length must be less than BwfCodingHistoryLength.(adjust it)");
                }
                codingHistory = value;
            }
        }

        public override int ChunkSize
        {
            get
            {
                // For example, length 1 gives body 603 and total 8 + 603 + 1 = 612; length 2 gives
                // 604 and also 612, the pad byte keeping it even.
                int size = 602 + codingHistoryLength;
                return 8 + size + (size % 2);
            }
        }

        public int SampleRate
        {
            get { return sampleRate; }
            set { sampleRate = value; }
        }

        #endregion

        public override byte[] CreateChunk()
        {
            byte[] buffer = new byte[ChunkSize];

            Helper.WriteString(buffer, 0, "bext");
            // The size field excludes the 8-byte name and size header.
            Helper.WriteNumber(buffer, 4, 4, ChunkSize - 8);
            Helper.WriteString(buffer, 8, description);
            Helper.WriteString(buffer, 264, originator);
            Helper.WriteString(buffer, 296, originatorReference);

            Helper.WriteString(buffer, 328, origination.ToString("yyyy-MM-dd"));
            // Time is written with dashes; Populate turns them back into colons before parsing.
            Helper.WriteString(buffer, 338, origination.ToString("HH-mm-ss"));
            // For 01:00:00 at 48000 Hz this is 3600 × 48000 = 172,800,000.
            Helper.WriteNumber(buffer, 346, 8, (long)(sampleRate * origination.TimeOfDay.TotalSeconds)); // time reference
            Helper.WriteNumber(buffer, 354, 2, version); // version (must be 1). Not anymore at version 2 now.

            // Coding history starts right after the fixed part: 8 header bytes + 602 = 610.
            Helper.WriteString(buffer, 610, codingHistory);

            return buffer;
        }

        public override bool Populate(byte[] chunk)
        {
            // Any exception makes the method return false; fields set before the failure keep
            // their new values.
            try
            {
                this.description = Helper.ExtractString(chunk, 8, 255).Trim('\0');
                this.originator = Helper.ExtractString(chunk, 264, 32).Trim('\0');
                this.originatorReference = Helper.ExtractString(chunk, 296, 32).Trim('\0');

                DateTime dt;
                string dtString = Helper.ExtractString(chunk, 328, 10).Trim('\0') + " " +
                    Helper.ExtractString(chunk, 338, 8).Trim('\0').Replace('-', ':');
                // An unparsable date or time gives DateTime.MinValue instead of failing the whole
                // chunk.
                if (!DateTime.TryParse(dtString, out dt))
                {
                    origination = DateTime.MinValue;
                }
                else
                {
                    origination = dt;
                }

                version = (short)Helper.ExtractNumberFromRange(chunk, 354, 2);
                // Coding history runs to the chunk end, any pad byte trimmed; its length after trimming
                // becomes the new reserved length.
                string codingHistoryText = Helper.ExtractString(chunk, 610, chunk.Length - 610).Trim('\0');
                codingHistoryLength = codingHistoryText.Length;
                codingHistory = codingHistoryText;
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
