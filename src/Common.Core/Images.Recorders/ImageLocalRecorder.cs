/*
 * Writes an image either to a local folder or to an FTP server, while subclasses decide the local,
 * public and FTP paths and the extension. Remote sources are read from FilePath, which only the
 * one-argument constructor sets. The FTP methods first create the target directory, then upload
 * through a WebClient that carries the ftp-user and ftp-password app settings. The base64 method
 * stores the parsed extension in Extension before asking the subclass for the FTP file path, so
 * subclasses that build names from Extension see the new value.
 */
using System.IO;
using System.Net;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Extensions;
using Emiko.Teamcity.Loggers;
using NLog;
using System;
using System.Collections.Generic;

namespace Common.Core.Images.Recorders
{
    public interface IImageLocalRecorder
    {
        string GetLocalPathFile();
        string GetPublicPathFile();
        string GetFtpDirectoryPath();
        string GetFtpFilePath();
        void CreateLocalPath();
        void SaveFileToLocal();
        void SaveFileByFtpFromRemote();
        void SaveFileByFtp(byte[] filedata);
        void SaveFileByFtpFromBase64(string base64String);
    }

    public abstract class ImageLocalRecorder : IImageLocalRecorder
    {
        #region Logger
        /// <summary>
        /// Shared by every recorder instance; only CreateLocalPath logs through it.
        /// </summary>
        protected static readonly IProviderLogger Logger = new TeamcityLogger(LogManager.GetCurrentClassLogger());
        #endregion

        #region Params
        /// <summary>
        /// Source URL or path for downloads; it stays null when the parameterless constructor is
        /// used, so the remote-based save methods need the other constructor.
        /// </summary>
        protected readonly string FilePath;
        protected string Extension;

        protected abstract string GetExtension();
        public abstract string GetLocalPathFile();
        public abstract string GetPublicPathFile();
        public abstract string GetFtpDirectoryPath();
        public abstract string GetFtpFilePath();
        #endregion

        #region Constructor
        protected ImageLocalRecorder(string remoteFile)
        {
            FilePath = remoteFile;
        }

        protected ImageLocalRecorder()
        {
        }
        #endregion

        #region Local
        public void CreateLocalPath()
        {
            var directoryPart = Path.GetDirectoryName(GetLocalPathFile());
            // GetDirectoryName returns null for a root or null path; in that case the error is
            // logged and no directory is created.
            if (directoryPart == null)
            {
                Logger.Error("directory cannot be null");
                return;
            }

            var directory = new DirectoryInfo(directoryPart);
            if (!directory.Exists)
            {
                directory.Create();
            }
        }

        public void SaveFileToLocal()
        {
            // The directory must exist before DownloadFile writes to the local path.
            CreateLocalPath();
            var client = new WebClient();
            client.DownloadFile(FilePath, GetLocalPathFile());
        }
        #endregion

        #region Ftp

        public void SaveFileByFtpFromRemote()
        {
            FtpTools.MakeFtpDir(GetFtpDirectoryPath(), ConfigurationManager.AppSettings["ftp-user"], ConfigurationManager.AppSettings["ftp-password"]);
            var client = GetClient();
            // The same credentialed client downloads the source and uploads it to FTP.
            var filedata = client.DownloadData(FilePath);
            client.UploadData(GetFtpFilePath(), filedata);
        }

        public void SaveFileByFtp(byte[] filedata)
        {
            FtpTools.MakeFtpDir(GetFtpDirectoryPath(), ConfigurationManager.AppSettings["ftp-user"], ConfigurationManager.AppSettings["ftp-password"]);
            var client = GetClient();
            client.UploadData(GetFtpFilePath(), filedata);
        }

        public void SaveFileByFtpFromBase64(string base64String)
        {
            //data:image/png;base64,iVBORw0KGgoAAAANSUhEUgAAAgAAAAHDCAYAAACwI......CYII=
            var results = Regex.Match(base64String, "data:image/(?<type>.+?),(?<data>.+)");
            var base64Data = results.Groups["data"].Value;
            var extension = results.Groups["type"].Value.Replace(";base64",string.Empty);

            if(base64Data.IsNullOrEmpty())
                throw new ArgumentNullException("base64Data");

            if(extension.IsNullOrEmpty())
                throw new ArgumentNullException("extension");

            var listAcceptable = new List<string> { "jpg", "jpeg", "bmp", "gif", "png"};
            // The comparison is exact and case-sensitive, so "PNG" or "svg+xml" is rejected.
            if(listAcceptable.All(a=>a != extension))
                throw new InvalidOperationException("extension");

            // Set before GetFtpFilePath is called so the FTP file name can use the parsed
            // extension.
            SetExtension(extension);
            // Throws FormatException if the data part is not valid base64, before any FTP
            // directory is made.
            var bytes = Convert.FromBase64String(base64Data);

            MakeFtpDir();
            var client = GetClient();
            client.UploadData(GetFtpFilePath(), bytes);
        }

        private void SetExtension(string extension)
        {
            Extension = extension;
        }

        protected void MakeFtpDir()
        {
            FtpTools.MakeFtpDir(GetFtpDirectoryPath(), ConfigurationManager.AppSettings["ftp-user"], ConfigurationManager.AppSettings["ftp-password"]);
        }

        protected WebClient GetClient()
        {
            return new WebClient
            {
                Credentials = new NetworkCredential(
                    ConfigurationManager.AppSettings["ftp-user"],
                    ConfigurationManager.AppSettings["ftp-password"])
            };
        }
        #endregion
    }
}
