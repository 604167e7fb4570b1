/*
 * Each test drives a manager built by LogBuilder against its own fresh temporary folder, logging
 * through Log, inspecting counts and rows through LogReader, and ending with KillLogger. The tests
 * check formatting, rejection of empty messages, the in-memory event buffer, and how the final
 * caller log file replaces the temporary one.
 */
using System;
using System.IO;
using Xunit;

namespace log4netAPI.Tests
{
  public class VbaLogManagerTests
  {
    private readonly string _folder =
      Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

    private VbaLogManager NewManager(string caller = "Book1.xlsm")
    {
      Directory.CreateDirectory(_folder);
      // The pipe-separated pattern makes each file line exactly level|logger|message, so whole
      // lines can be compared.
      return new LogBuilder().GetLogManager(_folder, caller, "%level|%logger|%message%newline");
    }

    [Fact]
    public void FiveLevelsLandInTheTemporaryFileUnderThePattern()
    {
      var manager = NewManager();
      manager.Log.Debug("d", "Sheet1");
      manager.Log.Info("i");
      manager.Log.Warn("w", "Module2");
      manager.Log.Error("e", "Module2");
      manager.Log.Fatal("line1" + Environment.NewLine + "line2", "Sheet1");

      // A call without a source is logged under unknownLogger, and a newline inside a message
      // comes out as ". ", so one event stays on one line.
      Assert.Equal(new[]
      {
        "DEBUG|Sheet1|d", "INFO|unknownLogger|i", "WARN|Module2|w", "ERROR|Module2|e", "FATAL|Sheet1|line1. line2"
      }, File.ReadAllLines(manager.LogFilePath));
      manager.KillLogger();
    }

    [Fact]
    public void EmptyMessageThrowsAndLogsNothing()
    {
      var manager = NewManager();
      // Both a missing and an empty message throw, and the count stays at zero.
      Assert.Throws<ArgumentException>(() => manager.Log.Warn());
      Assert.Throws<ArgumentException>(() => manager.Log.Info(""));
      Assert.Equal(0, manager.LogReader.GetNumberOfLoggedEvents());
      manager.KillLogger();
    }

    [Fact]
    public void ReaderCountsWithoutRemovingAndPopsRowsInOrder()
    {
      var manager = NewManager();
      manager.Log.Info("first");
      manager.Log.Error("second");
      Assert.Equal(2, manager.LogReader.GetNumberOfLoggedEvents());
      Assert.Equal(2, manager.LogReader.GetNumberOfLoggedEvents());

      // Rows are level and message in logging order; after the reset the next call gives zero rows
      // but still two columns.
      Assert.Equal(new[,] { { "INFO", "first" }, { "ERROR", "second" } },
        manager.LogReader.GetAndResetLoggedEventsInMemory());
      var empty = manager.LogReader.GetAndResetLoggedEventsInMemory();
      Assert.Equal(0, empty.GetLength(0));
      Assert.Equal(2, empty.GetLength(1));
      manager.KillLogger();
    }

    [Fact]
    public void KillLoggerOverwritesTheCallerLogAndDeletesTheTemporaryFile()
    {
      var manager = NewManager();
      // Earlier content shows that KillLogger overwrites the caller log rather than appending.
      File.WriteAllText(_folder + "Book1.xlsm_LOG.txt", "earlier run" + Environment.NewLine);
      manager.Log.Info("kept");
      manager.KillLogger();

      Assert.Equal(new[] { "INFO|unknownLogger|kept" }, File.ReadAllLines(_folder + "Book1.xlsm_LOG.txt"));
      Assert.False(File.Exists(manager.LogFilePath));
    }

    [Fact]
    public void KillingOneManagerLeavesAnotherLogging()
    {
      var first = NewManager("A.xlsm");
      var second = NewManager("B.xlsm");
      first.Log.Info("a1");
      second.Log.Info("b1");
      // Killing the first manager must not stop the second from logging or counting.
      first.KillLogger();
      second.Log.Info("b2");

      Assert.Equal(2, second.LogReader.GetNumberOfLoggedEvents());
      second.KillLogger();
      Assert.Equal(new[] { "INFO|unknownLogger|b1", "INFO|unknownLogger|b2" },
        File.ReadAllLines(_folder + "B.xlsm_LOG.txt"));
    }
  }
}
