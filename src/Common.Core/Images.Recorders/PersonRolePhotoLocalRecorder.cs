/*
 * Locates a person's photo for one role in one movie, keyed by person, movie and role ids under
 * local, public and FTP roots. The extension is not fixed: once Extension is set it comes from
 * there, otherwise it is taken from FilePath.
 */
using System;
using System.IO;
using System.Configuration;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Persons;
using Common.SharedObject.PersonBases;
using Emiko.Service.Utilities;

namespace Common.Core.Images.Recorders
{
    public class PersonRolePhotoLocalRecorder : ImageLocalRecorder
    {
        #region Params
        private readonly Cinema _movie;
        private readonly Person _person;
        private readonly RoleEntity _roleEntity;
        #endregion

        #region Constructor
        /// <summary>
        /// Uses the parameterless base constructor, so FilePath stays null; the extension must be
        /// set through SaveFileByFtpFromBase64 before the file path getters are called, or they
        /// throw.
        /// </summary>
        public PersonRolePhotoLocalRecorder(Person person, Cinema movie, RoleEntity roleEntity)
        {
            _person = person;
            _movie = movie;
            _roleEntity = roleEntity;
        }
        #endregion

        #region Local
        public override string GetLocalPathFile()
        {
            return string.Format("{0}\\Persons\\{1}\\Movies\\{2}\\Roles\\{3}{4}",
                ConfigurationManager.AppSettings["images-local-location"],
                _person.Id,
                _movie.Id,
                _roleEntity.Id,
                GetExtension());
        }

        public override string GetPublicPathFile()
        {
            return string.Format("{0}/Persons/{1}/Movies/{2}/Roles/{3}{4}",
                ConfigurationManager.AppSettings["images-public-location"],
                _person.Id,
                _movie.Id,
                _roleEntity.Id,
                GetExtension());
        }

        protected override string GetExtension()
        {
            if (Utility.IsNullOrEmpty(Extension))
            {
                if (Utility.IsNullOrEmpty(FilePath))
                    throw new Exception("missing file extension");

                // Path.GetExtension keeps the leading dot, e.g. "photo.jpg" gives ".jpg", which
                // matches the dotted form built below.
                return Path.GetExtension(FilePath);
            }

            // Extension is stored without a dot, e.g. "png", so one is added here.
            return string.Format(".{0}", Extension);
        }

        /// <summary>
        /// The directory stops at Roles, so the role id plus the extension forms the FTP file name.
        /// </summary>
        public override string GetFtpDirectoryPath()
        {
            return string.Format("{0}/Persons/{1}/Movies/{2}/Roles",
                ConfigurationManager.AppSettings["ftp-host"],
                _person.Id,
                _movie.Id);
        }

        public override string GetFtpFilePath()
        {
            return string.Format("{0}/{1}{2}",
                GetFtpDirectoryPath(), 
                _roleEntity.Id,
                GetExtension());
        }
        #endregion
    }
}
