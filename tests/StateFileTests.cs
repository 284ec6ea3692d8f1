/*
 * Checks the XML state files that XmlHelepr keeps and the daily log files that LogHelper writes in
 * the program folder. Values are read back through the same helpers and through the static Cache
 * fields they fill. Some tests reset a Cache field afterwards because later tests can see it.
 */
using System;
using System.IO;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.Enumable;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The XML state files and the daily log files beside the program.
    /// </summary>
    public class StateFileTests
    {
        private static readonly string ProgramPath = new ProgramPathHelper().GetProgramPath();

        [Fact]
        public void UserIdIsReadBackOrMadeAnew()
        {
            // Removing ini.xml forces the path that creates a new user id.
            File.Delete(Path.Combine(ProgramPath, "ini.xml"));
            var made = XmlHelepr.Read("ini.xml", "userId");
            // The id created is a GUID and it is stored: a second read returns the same value, and
            // Cache.UserId is set to it.
            Assert.True(Guid.TryParse(made, out _));
            Assert.Equal(made, XmlHelepr.Read("ini.xml", "userId"));
            Assert.Equal(made, Cache.UserId);

            // Reading a key that does not exist also makes a new GUID, and the userId read
            // afterwards equals it, so the new value replaces the stored one.
            var other = XmlHelepr.Read("ini.xml", "missingKey");
            Assert.NotEqual(made, other);
            Assert.Equal(other, XmlHelepr.Read("ini.xml", "userId"));
        }

        [Fact]
        public void MarkTitleSplitsIntoTitleAndMark()
        {
            XmlHelepr.CreateMark("mark.xml", "guid-1", "Selector/M01", "2.1.0");
            XmlHelepr.ReadMark("mark.xml");
            Assert.Equal("guid-1", Cache.Guid);
            // The title is split at '/': the part before it becomes Cache.Title and the part after
            // it becomes Cache.Mark.
            Assert.Equal("Selector", Cache.Title);
            Assert.Equal("M01", Cache.Mark);
            Assert.Equal("2.1.0", Cache.Version);

            XmlHelepr.CreateMark("mark.xml", "guid-2", "Plain title", "2.1.1");
            XmlHelepr.ReadMark("mark.xml");
            Assert.Equal("Plain title", Cache.Title);
            // A title without '/' fills Title with the whole text and leaves Mark as the previous
            // read set it.
            Assert.Equal("M01", Cache.Mark);
            // Version is static and is cleared so that later tests do not see 2.1.1.
            Cache.Version = string.Empty;
        }

        [Fact]
        public void PreviewCacheDaysAreKeptWith999ForAnythingElse()
        {
            XmlHelepr.CreatePreViewCache("preViewCache.xml", "preViewCache", "15");
            Assert.Equal("15", XmlHelepr.ReadPreViewCache("preViewCache.xml", "preViewCache"));
            // An unknown key and a missing file both give the fallback "999".
            Assert.Equal("999", XmlHelepr.ReadPreViewCache("preViewCache.xml", "other"));
            Assert.Equal("999", XmlHelepr.ReadPreViewCache("none.xml", "preViewCache"));
        }

        [Fact]
        public void LogGoesToTodaysFileAndOldFilesAreRemoved()
        {
            LogHelper.WriteLog("StateFileTests", "written by a test", null, LogType.Info);
            var logs = Path.Combine(ProgramPath, "Logs");
            var today = File.ReadAllText(Path.Combine(logs, DateTime.Today.ToString("yyyyMMdd") + ".log"));
            Assert.Contains("Info - StateFileTests - Message:written by a test", today);

            var old = Path.Combine(logs, "20200101.log");
            var recent = Path.Combine(logs, "20200102.log");
            File.WriteAllText(old, "old");
            File.WriteAllText(recent, "recent");
            // The names are dates, but deletion goes by last write time: the file 40 days old is
            // removed and the one 20 days old is kept, which puts the limit between the two.
            File.SetLastWriteTime(old, DateTime.Now.AddDays(-40));
            File.SetLastWriteTime(recent, DateTime.Now.AddDays(-20));
            LogHelper.LogFileDelete();
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(recent));
            File.Delete(recent);
        }
    }
}
