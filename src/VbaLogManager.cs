/*
 * Builds a separate log4net repository per instance and wires it to a temporary rolling file and
 * an in-memory buffer. It then exposes a writer and a reader over that repository. The constructor
 * does all the setup, and KillLogger is meant to come last: it shuts the repository down and moves
 * the temporary file to a name derived from the caller.
 */
using System;
using System.IO;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Core;
using log4net.Layout;
using log4net.Repository.Hierarchy;

namespace log4netAPI
{
  public class VbaLogManager
  {
    private readonly string _repoName;
    private readonly string _folderPath;
    private readonly string _callerFileName;
    public VbaLogReader LogReader { get; }
    public VbaLog Log { get; }
    public string LogFileName { get; }
    public string LogFilePath { get; }

    public VbaLogManager(string folderPath, string callerFileName, string pattern)
    {
      this._folderPath = folderPath;
      this._callerFileName = callerFileName;

      // A random 8-character name keys both the repository and the temporary file, so separate
      // managers get separate repositories and files.
      _repoName = RandomString(8);
      LogFileName = "Log_tmp_" + _repoName + ".txt";
      // The folder is joined by plain concatenation, so it needs a trailing separator: "logs\"
      // gives "logs\Log_tmp_AB12CD34.txt".
      LogFilePath = folderPath + LogFileName;

      var myRepo = (Hierarchy) LogManager.CreateRepository(_repoName);

      // Define a pattern layout:
      var myLayout = new PatternLayout();
      myLayout.ConversionPattern = pattern;
      // ActivateOptions applies the properties set above; the layout and the appender each need it
      // after configuration.
      myLayout.ActivateOptions();

      // http://logging.apache.org/log4net/release/sdk/log4net.Appender.RollingFileAppender.html
      var rollingFileAppender = new RollingFileAppender();
      rollingFileAppender.AppendToFile = true;
      rollingFileAppender.File = LogFilePath;
      rollingFileAppender.Layout = myLayout;
      rollingFileAppender.MaxSizeRollBackups = 5;
      rollingFileAppender.MaximumFileSize = "10MB";
      rollingFileAppender.RollingStyle = RollingFileAppender.RollingMode.Size;
      rollingFileAppender.StaticLogFileName = true;
      rollingFileAppender.ImmediateFlush = true;
      // MinimalLock keeps the file closed between writes, holding it open only while each event is
      // written.
      rollingFileAppender.LockingModel = new FileAppender.MinimalLock();
      rollingFileAppender.ActivateOptions();

      myRepo.Root.AddAppender(rollingFileAppender);

      // Keeps every event at Debug and above in memory until VbaLogReader pops them.
      MemoryAppender memoryAppender = new MemoryAppender {Name = RandomString(8)};
      memoryAppender.ActivateOptions();

      myRepo.Root.AddAppender(memoryAppender);
      myRepo.Root.Level = Level.Debug;
      myRepo.Configured = true;


      LogReader = new VbaLogReader(memoryAppender);
      Log = new VbaLog(_repoName);
    }

    private static readonly Random Random = new Random();

    public static string RandomString(int length)
    {
      return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", length)
        .Select(s => s[Random.Next(s.Length)]).ToArray());
    }
    public void KillLogger()
    {
      // Shutdown closes the appenders before the copy; caller "Book1" yields "Book1_LOG.txt" in
      // the same folder, replacing any existing file.
      LogManager.GetRepository(_repoName).Shutdown();

      //copy logfile
      string callerLogFileName = _callerFileName + "_LOG.txt";
      File.Copy(LogFilePath, _folderPath + callerLogFileName, true);

      //delete tmp logfile
      File.Delete(LogFilePath);
    }
  }
}
