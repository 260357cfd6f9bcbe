/*
 * Checks that LogHelper.LogMessageToFile returns the line it logs and appends it to a daily file,
 * named from the category and today's date, under the DebugPath app setting.
 */
using System;
using System.Configuration;
using System.IO;
using WELROTOR.SIX.Helpers;
using Xunit;

namespace WELROTOR.SIX.Tests
{
    public class LogHelperTests
    {
        [Fact]
        public void LogMessageToFile_AppendsToDailyFileUnderDebugPath()
        {
            string line = LogHelper.LogMessageToFile("nota lida", "TESTE");

            string file = Path.Combine(ConfigurationManager.AppSettings["DebugPath"], "LOG_TESTE" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
            Assert.EndsWith(": nota lida.", line);
            Assert.Contains(line, File.ReadAllLines(file));
        }
    }
}
