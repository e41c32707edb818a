/*
 * Base for metadata sub-chunks: a name, a total byte size, serialization to bytes, and population
 * from bytes that reports success.
 */
using System;

namespace DaldaRa
{
    [Serializable]
    public abstract class Chunk
    {
        // ChunkName: sub chunk name
        // ChunkSize: sub chunk size 

        public string ChunkName
        {
            get;
            protected set;
        }

        public abstract int ChunkSize
        {
            get;
        }
        public abstract byte[] CreateChunk();
        public abstract bool Populate(byte[] chunk);
    }
}
