using System;
using System.Collections.ObjectModel;

/// <summary>
/// What a second copy of the program passes to the first one.
/// </summary>
[Serializable]
public class NextInstanceInfo
{
   public NextInstanceInfo(string message, string commandLine, ReadOnlyCollection<string> arguments)
   {
      this.Message = message;
      this.CommandLine = commandLine;
      this.Arguments = arguments;
   }

   public string Message { get; private set; }
   public string CommandLine { get; private set; }
   public ReadOnlyCollection<string> Arguments { get; private set; }
}

public class StartupNextInstanceEventArgs : EventArgs
{
   public StartupNextInstanceEventArgs(NextInstanceInfo info)
   {
      this.Info = info;
   }

   public NextInstanceInfo Info { get; private set; }
}

/// <summary>
/// Raised in a second copy before it hands over; a handler may set the message passed on, or
/// cancel the hand-over so this copy runs too.
/// </summary>
public class FirstInstanceDetectedEventArgs : EventArgs
{
   public string Message { get; set; }
   public bool CancelSingleInstanceMechanism { get; set; }
}

public class GlobalExceptionEventArgs : EventArgs
{
   public GlobalExceptionEventArgs(Exception exception, bool isTerminating)
   {
      this.Exception = exception;
      this.IsTerminating = isTerminating;
   }

   public Exception Exception { get; private set; }
   public bool IsTerminating { get; private set; }
}

public class PreApplicationRunEventArgs : EventArgs
{
   public bool Cancel { get; set; }
}
