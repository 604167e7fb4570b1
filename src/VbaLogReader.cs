/*
 * Reads log events buffered by a memory appender and returns them as a two-column string array of
 * level name and rendered message. Reading drains the buffer, so each event is returned once,
 * while counting leaves the buffer intact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net.Appender;

namespace log4netAPI
{
    public class VbaLogReader
    {
        private MemoryAppender _memoryAppender;

        public VbaLogReader(MemoryAppender memoryAppender)
        {
            this._memoryAppender = memoryAppender;
        }

        public int GetNumberOfLoggedEvents()
        {
            // GetEvents takes a snapshot without removing anything.
            return _memoryAppender.GetEvents().Count();
        }

        public string[,] GetAndResetLoggedEventsInMemory()
        {
            return Convert2DimStringTupleListToArray(GetLoggedEventsAsList());
        }

        private List<Tuple<string, string>> GetLoggedEventsAsList()
        {
            try
            {
                return GetLoggedEvents()
                        .Select(myEvent => Tuple.Create(myEvent.Level.Name, myEvent.RenderedMessage))
                        .ToList();
            }
            catch (Exception e)
            {
                // Any failure while popping or projecting is rethrown as a plain Exception whose
                // text keeps the original type name and message.
                throw new Exception(e.GetType().FullName + " " + e.Message +
                                    ":\r\nlog4net repository not found. Initialize repo by running Log.SetLogger().");
            }
        }
        
        private IEnumerable<log4net.Core.LoggingEvent> GetLoggedEvents()
        {
            return _memoryAppender.PopAllEvents();
        }
        
        private static string[,] Convert2DimStringTupleListToArray(List<Tuple<string, string>> inputList)
        {
            int count = inputList.Count;
            // Rows follow the order of the list; three events give a [3,2] array with levels in
            // column 0, and an empty buffer gives a 0-by-2 array.
            string[,] messageToArray = new string[count, 2];

            for (int i = 0; i < count; i++)
            {
                messageToArray[i, 0] = inputList[i].Item1;
                messageToArray[i, 1] = inputList[i].Item2;
            }

            return messageToArray;
        }

    }
}
