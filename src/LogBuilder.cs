/*
 * COM-dispatchable factory where each call builds a fresh log manager with its own repository and
 * files.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace log4netAPI
{
    [ClassInterface(ClassInterfaceType.AutoDispatch)]
    public class LogBuilder
    {
        public VbaLogManager GetLogManager(string filePath, string callerFileName, string pattern) =>
            new VbaLogManager(filePath, callerFileName, pattern);
    }
}
