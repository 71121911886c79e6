/*
 * Delegate type for handlers of logging events carrying LogEventArgs.
 */
namespace PAlpha;

public delegate void LogEventHandler(object sender, LogEventArgs args);
