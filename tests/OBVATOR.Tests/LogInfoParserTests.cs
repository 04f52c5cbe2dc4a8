/*
 * Checks LogInfoParser on job log text written to a temp .ewil file, covering how lines are split
 * into runs, which elements are kept, what each run counts, how broken or missing files fail, and
 * how LogPosts.ToHtml renders posts.
 */
using System;
using System.IO;
using LogReader;
using Xunit;

namespace OBVATOR.Tests
{
    public class LogInfoParserTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps test instances from sharing a file; the name without its
        /// extension is what the parser reports as the company.
        /// </summary>
        readonly string _file = Path.Combine(Path.GetTempPath(), "obvator-log-" + Guid.NewGuid().ToString("N") + ".ewil");

        public void Dispose()
        {
            if (File.Exists(_file)) File.Delete(_file);
        }

        /// <summary>
        /// Each call overwrites the same file, so only the last content is parsed.
        /// </summary>
        LogInfo Parse(string content)
        {
            File.WriteAllText(_file, content);
            return LogInfoParser.ParseLogFile(_file);
        }

        [Fact]
        public void RunsWithAndWithoutSyncEndAreSplitAndUnknownElementsDropped()
        {
            // Three runs: the first ends with SyncEnd, the second has none before the next
            // SyncStart, and the third has no posts.
            var log = Parse(
                "<SyncStart Time=\"2026-01-02 10:00:00\" Text=\"start\" />\n" +
                "<Info Time=\"2026-01-02 10:00:01\" Text=\"Överfört 1+1 konto\" />\n" +
                "<Unknown Time=\"2026-01-02 10:00:01\" Text=\"dropped\" />\n" +
                "<Warning Time=\"2026-01-02 10:00:02\" Text=\"two\" />\n" +
                "<SyncEnd Time=\"2026-01-02 10:00:03\" Text=\"end\" />\n" +
                "<SyncStart Time=\"2026-01-03 10:00:00\" Text=\"start\" />\n" +
                "<Error Time=\"2026-01-03 10:00:01\" Text=\"broken\" />\n" +
                "<SyncStart Time=\"2026-01-04 10:00:00\" Text=\"start\" />\n" +
                "<SyncEnd Time=\"2026-01-04 10:00:03\" Text=\"end\" />\n");

            Assert.Equal(Path.GetFileNameWithoutExtension(_file), log.Company);
            Assert.Equal(3, log.Count);
            Assert.Equal(new DateTime(2026, 1, 2, 10, 0, 3), log[0].EndTime);
            // The unknown element is dropped, and the texts of SyncStart and SyncEnd do not become
            // posts.
            Assert.Equal(new[] { "Överfört 1+1 konto", "two" }, log[0].Posts.ConvertAll(p => p.Text));
            Assert.Equal(1, log[0].NumWarnings);
            Assert.Null(log[1].EndTime);
            // The second run has one Error line but counts two errors, since the parser adds an
            // error post of its own for the missing end, seen as Posts[1].
            Assert.Equal(2, log[1].NumErrors);
            Assert.Contains("saknas i loggen", log[1].Posts[1].Text);
            Assert.Empty(log[2].Posts);
        }

        [Fact]
        public void BrokenFileGivesParseExceptionAndMissingFileIsPassedOn()
        {
            // Malformed XML is reported as the parser's own ParseException, while a missing file
            // passes on FileNotFoundException unwrapped.
            Assert.Throws<LogInfoParser.ParseException>(() => Parse("<SyncStart Time=\"x\"><Info></SyncStart"));
            Assert.Throws<FileNotFoundException>(() => LogInfoParser.ParseLogFile(_file + ".missing"));
        }

        [Fact]
        public void ToHtmlLeavesOutDebugPostsAndEncodesText()
        {
            // A Debug post with no time, and an Error post whose text needs encoding and holds two
            // spaces in a row.
            var posts = new LogPosts
            {
                new LogPost(LogPost.Type.Debug, null, "hidden"),
                new LogPost(LogPost.Type.Error, new DateTime(2026, 1, 2), "a<b  c"),
            };

            var html = posts.ToHtml();

            Assert.DoesNotContain("hidden", html);
            // The angle bracket is encoded and each of the two spaces becomes a non-breaking
            // space.
            Assert.Contains("a&lt;b&nbsp;&nbsp;c", html);
            Assert.Contains("Fel", html);
            // The error row's label and its background colour appear in the HTML.
            Assert.Contains("#FFE0E0", html);
        }
    }
}
