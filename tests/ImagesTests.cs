/*
 * Tests the image collection loaders, which map names to image paths from a JSON file. It also
 * tests the recorders that store person and seance images on disk and on an FTP server. The
 * FtpServer fixture starts one pyftpdlib server for the test class on the host and port of the
 * ftp-host setting, with the ftp-user credentials and write access. The fixture removes the server
 * and its folder at the end. Each test uses a fresh suffix for file names and ids, uploads through
 * a recorder, downloads the FTP path the recorder reports and compares the bytes.
 */
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Common.Core.Images.Collections;
using Common.Core.Images.Recorders;
using Common.Core.Note;
using Common.SharedObject.Cinemas;
using Common.SharedObject.PersonBases;
using Common.SharedObject.Persons;
using Xunit;

namespace Common.Core.Tests
{
    /// <summary>
    /// Runs Debian's python3-pyftpdlib on the address of the ftp-host setting, serving a new temporary folder, for the tests of a class.
    /// </summary>
    public sealed class FtpServer : IDisposable
    {
        private readonly Process _server;
        /// <summary>
        /// Fresh temporary folder served as the FTP root; it is deleted with its contents on
        /// Dispose.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public FtpServer()
        {
            var host = new Uri(ConfigurationManager.AppSettings["ftp-host"]);
            Directory.CreateDirectory(_folder);
            // Runs pyftpdlib as a module: -i and -p set the listening address, -w allows uploads,
            // -d sets the root folder, and -u and -P set the single account. The account is taken
            // from the same settings that Download uses.
            _server = Process.Start(new ProcessStartInfo("/usr/bin/python3", string.Format("-m pyftpdlib -i {0} -p {1} -w -d {2} -u {3} -P {4}",
                host.Host, host.Port, _folder, ConfigurationManager.AppSettings["ftp-user"], ConfigurationManager.AppSettings["ftp-password"]))
            {
                UseShellExecute = false,
                RedirectStandardError = true
            });
            // Standard error is redirected and read asynchronously, so the server's log output is
            // drained instead of being left to fill the pipe.
            _server.BeginErrorReadLine();
            // Polls the port until a connection succeeds, waiting 100 ms after each refused try.
            // Once tries reaches 50 the filter stops catching, so the SocketException after about
            // five seconds fails the fixture.
            for (var tries = 0; ; tries++)
            {
                try
                {
                    new TcpClient(host.Host, host.Port).Close();
                    return;
                }
                catch (SocketException) when (tries < 50)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public void Dispose()
        {
            // Kills the server and waits for it to exit before deleting the folder it was serving.
            _server.Kill();
            _server.WaitForExit();
            Directory.Delete(_folder, true);
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit start one FtpServer before the first test of the class and dispose
    /// it after the last, even though no test reads it directly.
    /// </summary>
    public class ImagesTests : IClassFixture<FtpServer>
    {
        private readonly string _suffix = Guid.NewGuid().ToString("N");
        /// <summary>
        /// Sixteen random bytes used as image content, so each downloaded file can be told apart
        /// from any other run's data.
        /// </summary>
        private readonly byte[] _image = Guid.NewGuid().ToByteArray();

        /// <summary>
        /// Writes content to a temporary file named after the suffix; a second call with the same
        /// extension overwrites the first.
        /// </summary>
        private string WriteFile(string extension, string content)
        {
            var path = Path.Combine(Path.GetTempPath(), _suffix + extension);
            File.WriteAllText(path, content);
            return path;
        }

        /// <summary>
        /// Downloads an FTP path with the same credentials the fixture server was started with.
        /// </summary>
        private static byte[] Download(string ftpPath)
        {
            var client = new WebClient { Credentials = new NetworkCredential(ConfigurationManager.AppSettings["ftp-user"], ConfigurationManager.AppSettings["ftp-password"]) };
            return client.DownloadData(ftpPath);
        }

        [Fact]
        public void ImagesCollectionLoadersGiveTheImageOfTheNameUnderTheirFolder()
        {
            // One file serves both loaders. The awards loader should pick the entry whose name is
            // contained in a longer award name, and fall back to its default image for a name with
            // no entry. The vods loader should match despite different case and surrounding
            // spaces, and each loader uses its own images folder.
            var path = WriteFile(".json", "{\"Images\":[{\"Image\":{\"Name\":\"Oscar\",\"Path\":\"oscar.png\"}},{\"Image\":{\"Name\":\"Netflix\",\"Path\":\"netflix.png\"}}]}");

            var awards = new AwardsCollectionLoader(path);

            Assert.Equal("/images/awards/oscar.png", awards.GetImage("Oscar of the best picture"));
            Assert.Equal("/images/awards/default.png", awards.GetImage("Lumiere prize"));
            Assert.Equal("/images/vods/netflix.png", new VodsCollectionLoader(path).GetImage(" NETFLIX France "));
        }

        [Fact]
        public void CategoryCollectionLoaderGivesTheImageOfTheCategory()
        {
            var loader = new CategoryCollectionLoader(WriteFile(".json",
                "{\"Categories\":[{\"Category\":{\"Name\":\"Music\",\"Image\":\"music.png\"}},{\"Category\":{\"Name\":\"Acting\",\"Image\":\"acting.png\"}}]}"));

            Assert.Equal("/images/categories/acting.png", loader.GetImage("Acting"));
            // A category with no entry falls back to the awards default image, not to a categories
            // one.
            Assert.Equal("/images/awards/default.png", loader.GetImage("Story"));
        }

        [Fact]
        public void MissingCollectionFileThrows()
        {
            var missing = Path.Combine(Path.GetTempPath(), _suffix + ".json");

            // The loaders read their file in the constructor, so a missing file fails there.
            Assert.Throws<FileNotFoundException>(() => new AwardsCollectionLoader(missing));
            Assert.Throws<FileNotFoundException>(() => new CategoryCollectionLoader(missing));
        }

        [Fact]
        public void ProfilePhotoIsSavedLocallyAndByFtpFromARemoteFile()
        {
            // The remote source is the file URI of a local file, so fetching it needs no web
            // server; the photo's name and folders come from the person id and its extension from
            // the source.
            var remote = Path.Combine(Path.GetTempPath(), _suffix + ".jpg");
            File.WriteAllBytes(remote, _image);
            var recorder = new ProfilePhotoImageLocalRecorder(new Person { Id = _suffix }, new Uri(remote).AbsoluteUri);

            recorder.SaveFileToLocal();
            recorder.SaveFileByFtpFromRemote();

            // The local copy is written under an images folder in the current directory.
            Assert.Equal(_image, File.ReadAllBytes(Path.Combine("images", "Persons", _suffix, "Profiles", _suffix + ".jpg")));
            Assert.Equal(string.Format("https://images.movies.test/Persons/{0}/Profiles/{0}.jpg", _suffix), recorder.GetPublicPathFile());
            Assert.Equal(string.Format("ftp://127.0.0.1:2121/Persons/{0}/Profiles/{0}.jpg", _suffix), recorder.GetFtpFilePath());
            Assert.Equal(_image, Download(recorder.GetFtpFilePath()));
        }

        [Fact]
        public void RolePhotoIsUploadedFromABase64DataUrl()
        {
            var recorder = new PersonRolePhotoLocalRecorder(new Person { Id = _suffix }, new Cinema { Id = "heat" }, new RoleEntity { Id = "mccauley" });

            recorder.SaveFileByFtpFromBase64("data:image/gif;base64," + Convert.ToBase64String(_image));

            // The gif media type of the data URL gives the file its extension; a tiff data URL is
            // refused with InvalidOperationException.
            Assert.Equal(string.Format("ftp://127.0.0.1:2121/Persons/{0}/Movies/heat/Roles/mccauley.gif", _suffix), recorder.GetFtpFilePath());
            Assert.Equal(_image, Download(recorder.GetFtpFilePath()));
            Assert.Throws<InvalidOperationException>(() => recorder.SaveFileByFtpFromBase64("data:image/tiff;base64," + Convert.ToBase64String(_image)));
        }

        [Fact]
        public void SeanceImagesAreUploadedFromBytesIntoTheSameFolder()
        {
            var date = new DateTime(2026, 12, 10);
            // The two recorders differ only in time, so both files go to the same seance folder.
            // Spaces and the colon become underscores, and the date is written as day_month_year.
            var evening = new MovieSeanceImageLocalRecorder(new MovieSeanceImageRequest(_suffix, date, "Room 1", "Original version", "20:30"));
            var night = new MovieSeanceImageLocalRecorder(new MovieSeanceImageRequest(_suffix, date, "Room 1", "Original version", "22:45"));

            evening.SaveFileByFtp(_image);
            night.SaveFileByFtp(new byte[] { 1, 2, 3 });

            Assert.Equal(string.Format("ftp://127.0.0.1:2121/Movies/{0}/Seances/10_12_2026/Room_1/Original_version/22_45.png", _suffix), night.GetFtpFilePath());
            // The local path is expected with backslash separators, whatever the platform.
            Assert.Equal(string.Format("images\\Movies\\{0}\\Seances\\10_12_2026\\Room_1\\Original_version\\20_30.png", _suffix), evening.GetLocalPathFile());
            Assert.Equal(_image, Download(evening.GetFtpFilePath()));
            // Each download returns its own bytes, so the second upload into the folder did not
            // replace the first.
            Assert.Equal(new byte[] { 1, 2, 3 }, Download(night.GetFtpFilePath()));
        }
    }
}
