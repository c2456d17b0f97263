/*
 * Checks that LogWrapper writes to its own file only messages at or above its level: a debug line
 * under Info is dropped, while an error line keeps both its formatted text and the exception's
 * message.
 */
using System;
using System.IO;
using Xunit;
using ZALRANEX.Logger;

namespace ZALVETIX.Tests.Framework
{
    public class LoggerTests
    {
        [Fact]
        public void WrapperWritesLineAtOrAboveLevelToItsFile()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            var l = new LogWrapper("tests." + Guid.NewGuid(), file, LogLevel.Info, false, false);
            l.debug("hidden {0}", 1);
            l.error(new InvalidOperationException("boom"), "saving {0}", "E1");
            var text = File.ReadAllText(file);
            Assert.Contains("saving E1", text);
            Assert.Contains("boom", text);
            Assert.DoesNotContain("hidden", text);
        }
    }
}
