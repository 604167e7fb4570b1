/*
 * Writes messages at five severity levels into one named log4net repository, using one logger per
 * source name. Each level method rejects an empty message, flattens line breaks, then asks GetLog
 * for a logger in the repository chosen at construction.
 */
using System;
using System.Diagnostics;
using log4net;
using System.Reflection;

namespace log4netAPI
{
  public class VbaLog
  {
    /// <summary>
    /// Name of the repository that VbaLogManager created and configured, so loggers are looked up
    /// there and not in the default repository.
    /// </summary>
    private readonly string _repoName;
    private const string UnknownLogSource = "unknownLogger";
    public VbaLog(string repoName) => _repoName = repoName;

    public void Debug(string message, string logSource = UnknownLogSource)
    {
      // An empty message is refused, and the exception text is built by reflection, for example
      // "log4netAPI.VbaLog.Debug() minimum requires a message as argument."
      if (message.Length == 0)
        throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType + "." +
                                    MethodBase.GetCurrentMethod().Name + "() minimum requires a message as argument.");
      // Each Environment.NewLine becomes ". " so one event stays on one line; on Windows "a\r\nb"
      // is logged as "a. b".
      GetLog(logSource).Debug(message.Replace(Environment.NewLine, ". "));
    }

    public void Info(string message, string logSource = UnknownLogSource)
    {
      if (message.Length == 0)
        throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType + "." +
                                    MethodBase.GetCurrentMethod().Name + "() minimum requires a message as argument.");
      GetLog(logSource).Info(message.Replace(Environment.NewLine, ". "));
    }

    public void Warn(string message = "", string logSource = UnknownLogSource)
    {
      if (message.Length == 0)
        throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType + "." +
                                    MethodBase.GetCurrentMethod().Name + "() minimum requires a message as argument.");
      GetLog(logSource).Warn(message.Replace(Environment.NewLine, ". "));
    }

    public void Error(string message, string logSource = UnknownLogSource)
    {
      if (message.Length == 0)
        throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType + "." +
                                    MethodBase.GetCurrentMethod().Name + "() minimum requires a message as argument.");
      GetLog(logSource).Error(message.Replace(Environment.NewLine, ". "));
    }

    public void Fatal(string message, string logSource = UnknownLogSource)
    {
      if (message.Length == 0)
        throw new ArgumentException(MethodBase.GetCurrentMethod().DeclaringType + "." +
                                    MethodBase.GetCurrentMethod().Name + "() minimum requires a message as argument.");
      GetLog(logSource).Fatal(message.Replace(Environment.NewLine, ". "));
    }


    private ILog GetLog(string logSource)
    {
      // log4net hands back the same logger for a repeated repository and name pair, so all calls
      // with one source share a logger.
      return LogManager.GetLogger(_repoName, logSource);
    }
  }
}
