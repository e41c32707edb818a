using System;

namespace DaldaRa
{
    /// <summary>
    /// Provide detail data for custom chunks request event
    /// </summary>
    public class CustomChunksRequestEventArgs : EventArgs
    {
        private byte[] chunk;
        /// <summary>
        /// Gets or sets serialized custom chunk data 
        /// </summary>
        /// <exception cref="ArgumentException">Chunk can not be null</exception>
        public byte[] Chunk
        {
            get
            {
                return chunk;
            }
            set
            {
                // Null is rejected so handlers reading Chunk always get an array; an empty array
                // is still accepted.
                if (value == null)
                {
                    throw new ArgumentException("Chunk data cannot be null");
                }
                chunk = value;
            }
        }	
    }
}
