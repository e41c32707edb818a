using System.Runtime.CompilerServices;

// The tests build meters and process play items the way the engine does.
[assembly: InternalsVisibleTo("AudioLogger.Tests")]
