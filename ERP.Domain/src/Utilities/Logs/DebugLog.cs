/*
 * Level-gated logger with four levels, where Debug is off by default and the others are on. Each
 * level method acts only when its flag is set: it forwards to LogAction if one is assigned,
 * otherwise writes a categorised line to CustomTextWriter, or to the Console.Out captured at
 * construction, and then increments that level's counter. Optional indentation reflects how much
 * deeper the call stack is than it was when the logger was built.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace ERP.Domain.Utilities.Logs
{
  public class DebugLog
  {
    /// <summary>
    /// Passed as the first argument to LogAction; the default writer path ignores it.
    /// </summary>
    public int EventId;

    private TextWriter _defaultTexWriter;
    public TextWriter CustomTextWriter;
    public bool IsDebugEnabled { get; set;}
    public bool IsInfoEnabled { get; set; }
    public bool IsWarningEnabled { get; set; }
    public bool IsErrorEnabled { get; set; }

    public bool IsStackTraceIndentEnabled { get; private set; }
    public int StackTraceStartLevel { get; private set; }
    public bool KeepInMemory { get; private set; }
    public StringBuilder LogContent;

    #region Loggers
    /// <summary>
    /// When set, this replaces the text writer entirely. Debug messages reach it typed as
    /// Information, so from the entry type alone it cannot tell Debug from Info.
    /// </summary>
    public Action<int, EventLogEntryType, string, object[]> LogAction { get; set;}
    #endregion


    #region Counters
    public int LoggedDebugsCount { get; private set; }
    public int LoggedInfosCount { get; private set; }
    public int LoggedWarningsCount { get; private set; }
    public int LoggedErrosCount { get; private set; }
    #endregion
    #region Constructors
    public DebugLog(bool enableDebug = false, bool isStackTraceIndentEnabled = false, TextWriter customTextWriter = null, bool keepInMemory = false)
    {
      IsDebugEnabled = enableDebug;
      IsInfoEnabled = true;
      IsWarningEnabled = true;
      IsErrorEnabled = true;

      IsStackTraceIndentEnabled = isStackTraceIndentEnabled;
      // The baseline depth is the constructor's frame count minus its own frame, so it equals the
      // depth of the caller that created the logger.
      StackTraceStartLevel = new StackTrace().FrameCount - 1;
      KeepInMemory = keepInMemory;
      CustomTextWriter = customTextWriter;
      _defaultTexWriter = Console.Out;
    } 
    #endregion

    #region Public methods

    #region Differrent Log Levels

    public void Debug(string message, params object[] args)
    {
      if (IsDebugEnabled)
      {
        if (LogAction != null)
          LogAction(EventId, EventLogEntryType.Information, message, args);
        else
          _defaultLog(EventLogEntryType.Information, true, message, args);

        // Counters rise whenever the level is enabled, whichever sink handled the message.
        LoggedDebugsCount++;
      }
    }

    public void Info(string message, params object[] args)
    {
      if (IsInfoEnabled)
      {
        if (LogAction != null)
          LogAction(EventId, EventLogEntryType.Information, message, args);
        else
          _defaultLog(EventLogEntryType.Information, false, message, args);

        LoggedInfosCount++;
      }
    }

    public void Warning(string message, params object[] args)
    {
      if (IsWarningEnabled)
      {
        if (LogAction != null)
          LogAction(EventId, EventLogEntryType.Warning, message, args);
        else
          _defaultLog(EventLogEntryType.Warning, false, message, args);

        LoggedWarningsCount++;
      }
    }

    public void Error(string message, params object[] args)
    {
      if (IsErrorEnabled)
      {
        if (LogAction != null)
          LogAction(EventId, EventLogEntryType.Error, message, args);
        else
          _defaultLog(EventLogEntryType.Error, false, message, args);

        LoggedErrosCount++;
      }
    }
    #endregion
    #endregion

    #region Private methods
    private void _defaultLog(EventLogEntryType type, bool isDebug, string message, params object[] args)
    {
      string Category = string.Empty;
      
      if (isDebug)
      {
        Category = "debug";
      }
      else
      {
        // The debug flag overrides the entry type; a type outside these three cases leaves the
        // category empty.
        switch (type)
        {
          case EventLogEntryType.Information:
            Category = "info";
            break;
          case EventLogEntryType.Warning:
            Category = "warn";
            break;
          case EventLogEntryType.Error:
            Category = "error";
            break;

        }
      }

      string Indent = string.Empty;

      if (IsStackTraceIndentEnabled)
      {
        var count = new StackTrace().FrameCount;
        var minus = 2;
        // The 2 removes the frames of the level method and this method. Example: built from a
        // method at depth 5 gives a start level of 5; a log call from that same method sees 7
        // frames here, so 7-2-5=0 tabs, and each deeper caller adds one tab. Shallower callers are
        // clamped to 0.
        int curLevel = Math.Max(0, (count - minus) - StackTraceStartLevel);
        Indent = new string('\t', curLevel);
      }

      // The message is always treated as a format string, even with no args, so literal braces
      // must be doubled or string.Format throws FormatException.
      string formattedMessage = string.Format(message, args);

      (CustomTextWriter ?? _defaultTexWriter).WriteLine("{0}:\t{1}{2}", Category, Indent, formattedMessage);
    } 
    #endregion
  }
}
