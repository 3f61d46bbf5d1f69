/*
 * Builds the local disk path, public URL and FTP directory and file paths for one person's profile
 * photo. Every path sits under Persons/{Id}/Profiles and names the file after the person's Id plus
 * an extension. The roots come from app settings. The extension comes from Extension when it is
 * set, otherwise from FilePath. Every file-path method calls GetExtension, so each one throws when
 * neither value is available.
 */
using System;
using System.Configuration;
using System.IO;
using Common.SharedObject.Persons;
using Emiko.Service.Utilities;

namespace Common.Core.Images.Recorders
{
    public class ProfilePhotoImageLocalRecorder : ImageLocalRecorder
    {
        #region Params
        private readonly Person _person;
        #endregion

        #region Constructor
        public ProfilePhotoImageLocalRecorder(Person person)
        {
            _person = person;
        }

        public ProfilePhotoImageLocalRecorder(Person person, string remoteFile)
            : base(remoteFile)
        {
            _person = person;
        }
        #endregion

        #region Local
        /// <summary>
        /// The local path uses backslashes. For example, root C:\img, Id 7 and Extension "jpg" give
        /// C:\img\Persons\7\Profiles\7.jpg.
        /// </summary>
        public override string GetLocalPathFile()
        {
            return string.Format("{0}\\Persons\\{1}\\Profiles\\{2}{3}",
                ConfigurationManager.AppSettings["images-local-location"],
                _person.Id,
                _person.Id,
                GetExtension());
        }

        public override string GetPublicPathFile()
        {
            return string.Format("{0}/Persons/{1}/Profiles/{2}{3}",
                ConfigurationManager.AppSettings["images-public-location"],
                _person.Id,
                _person.Id,
                GetExtension());
        }

        /// <summary>
        /// A dot is prepended to Extension. Path.GetExtension already includes its dot, so
        /// "a/b.png" gives ".png", and a FilePath with no extension gives an empty string.
        /// </summary>
        protected override string GetExtension()
        {
           if (Utility.IsNullOrEmpty(Extension))
           {
               if(Utility.IsNullOrEmpty(FilePath))
                   throw new Exception("missing file extension");

               return Path.GetExtension(FilePath);
           }

            return string.Format(".{0}",Extension);
        }

        public override string GetFtpDirectoryPath()
        {
            return string.Format("{0}/Persons/{1}/Profiles",
                ConfigurationManager.AppSettings["ftp-host"],
                _person.Id);
        }

        /// <summary>
        /// The file path is built from GetFtpDirectoryPath, so the host and folder always match the
        /// directory path.
        /// </summary>
        public override string GetFtpFilePath()
        {
            return string.Format("{0}/{1}{2}",
                GetFtpDirectoryPath(),
                _person.Id,
                GetExtension());
        }
        #endregion
    }
}
