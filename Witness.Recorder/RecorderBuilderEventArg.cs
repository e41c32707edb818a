/*
 * Event data that carries an array of Recorder objects, set once in the constructor and exposed
 * read-only.
 */
using System;

namespace Witness.Recorder
{
    public class RecorderBuilderEventArg : EventArgs
    {
        private Recorder[] recorders;

        public RecorderBuilderEventArg(Recorder[] recorders)
        {
            this.recorders = recorders;
        }

        public Recorder[] Recorders
        {
            get { return recorders; }
        }
    }
}
