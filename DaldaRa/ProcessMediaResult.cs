/*
 * Describes the outcome of processing media: a state, a message and an optional exception. Each
 * static factory sets the state that matches it, and the private setters keep values fixed after
 * creation.
 */
using System;

namespace DaldaRa
{
    public class ProcessMediaResult
    {
        public ProcessMediaState State
        {
            get;
            private set;
        }

        public string CustomMessage
        {
            get;
            private set;
        }

        public Exception Exception
        {
            get;
            private set;
        }

        public static ProcessMediaResult CreateException(Exception ex, string message)
        {
            return new ProcessMediaResult() { CustomMessage = message, Exception = ex, State = ProcessMediaState.ExceptionOccured };
        }

        public static ProcessMediaResult CreateOK()
        { 
            // An OK result with an empty message.
            return CreateOK(string.Empty);
        }

        public static ProcessMediaResult CreateOK(string message)
        {
            return new ProcessMediaResult() { CustomMessage = message, State = ProcessMediaState.Ok };
        }

        public static ProcessMediaResult CreateFailed(string message)
        {
            // A failure without an exception.
            return CreateFailed(message, null);
        }

        public static ProcessMediaResult CreateFailed(string message, Exception ex)
        {
            return new ProcessMediaResult() { CustomMessage = message, Exception = ex, State = ProcessMediaState.Failed };
        }

        public static ProcessMediaResult CreateFormatError(string message)
        {
            // Format errors carry only a message.
            return new ProcessMediaResult() { CustomMessage = message, State = ProcessMediaState.FormatError };
        }
    }
}
