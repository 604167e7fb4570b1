using System;
using log4netAPI;

// Plays the VBA caller's part: args are the folder (with its trailing separator), the caller's file
// name and an optional pattern; each line of standard input is "Level Source Message".
var manager = new LogBuilder().GetLogManager(args[0], args[1],
  args.Length > 2 ? args[2] : "%date %-5level %logger - %message%newline");

string line;
while ((line = Console.ReadLine()) != null)
{
  var parts = line.Split(' ', 3);
  string source = parts.Length > 1 ? parts[1] : "";
  string message = parts.Length > 2 ? parts[2] : "";
  try
  {
    switch (parts[0])
    {
      case "Debug": manager.Log.Debug(message, source); break;
      case "Info": manager.Log.Info(message, source); break;
      case "Warn": manager.Log.Warn(message, source); break;
      case "Error": manager.Log.Error(message, source); break;
      case "Fatal": manager.Log.Fatal(message, source); break;
      default: Console.WriteLine("Unknown level: " + parts[0]); break;
    }
  }
  catch (ArgumentException e)
  {
    Console.WriteLine(e.Message);
  }
}

Console.WriteLine(manager.LogReader.GetNumberOfLoggedEvents());
var rows = manager.LogReader.GetAndResetLoggedEventsInMemory();
for (int i = 0; i < rows.GetLength(0); i++)
  Console.WriteLine(rows[i, 0] + " " + rows[i, 1]);
manager.KillLogger();
Console.WriteLine(args[0] + args[1] + "_LOG.txt");
