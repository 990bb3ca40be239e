// Stand-in for the larger program's log (Common.Log), which is not here: each message is written
// as one line, the time and the content, to standard error.
using System;

namespace Common.Log
{
    public class MsgInfo
    {
        public string Content { get; set; }
    }

    public static class LogHelper
    {
        public static void WriteLog(MsgInfo info)
        {
            Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {info.Content}");
        }
    }
}
