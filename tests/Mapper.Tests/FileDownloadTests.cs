/*
 * Checks that a download that cannot reach its server tells the user it failed, closes with Abort,
 * and leaves an elevation archive already on disk unchanged. The archive is written before the
 * form opens, and the test waits until a message has been recorded and the form has hidden before
 * it checks anything.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Mapper.Popups;
using Xunit;

namespace Mapper.Tests
{
    public class FileDownloadTests
    {
        /// <summary>
        /// The download's server is not reachable here, so it fails.
        /// </summary>
        [Fact]
        public void AFailedDownloadIsReportedAndKeepsTheArchive()
        {
            using (TestHome home = new TestHome())
            using (Answers answers = new Answers())
            {
                string folder = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Redroofs", "Elevations")).FullName;
                // The content "good" marks the file, so the final check can tell whether the
                // failed download replaced or deleted it.
                File.WriteAllText(Path.Combine(folder, "UkElevations.zip"), "good");
                using (FileDownload download = new FileDownload())
                {
                    download.Show();
                    Assert.True(TestHome.Pump(() => answers.Messages.Count > 0 && !download.Visible, 30000));
                    Assert.StartsWith("Download failed: ", answers.Messages[0]);
                    Assert.Equal(DialogResult.Abort, download.DialogResult);
                }
                Assert.Equal("good", File.ReadAllText(Path.Combine(folder, "UkElevations.zip")));
            }
        }
    }
}
