/*
 * Builds the local, public and FTP locations of a seance image from a movie id, date, room, format
 * and time. The request normalizes those parts into path-friendly segments once. The recorder then
 * formats them under the configured roots, and every file path it builds ends in .png.
 */
using System;
using System.Configuration;

namespace Common.Core.Images.Recorders
{
    public class MovieSeanceImageRequest
    {
        public string MovieId { get; set; }
        public string Date { get; set; }
        public string Room { get; set; }
        public string Format { get; set; }
        public string Time { get; set; }

        public MovieSeanceImageRequest(string movieId, DateTime date, string room, string format, string time)
        {
            MovieId = movieId;
            // The date becomes a two-digit day, a two-digit month and a four-digit year joined by
            // underscores.
            Date = date.ToString("dd_MM_yyyy");
            // Spaces and apostrophes become underscores, e.g. "Salle d'or 1" gives "Salle_d_or_1";
            // a null room, format or time throws NullReferenceException.
            Room = room.Replace(" ", "_").Replace("'", "_");
            Format = format.Replace(" ", "_");
            // A time such as "20:30" becomes "20_30", which serves as the file name.
            Time = time.Replace(" ", "_").Replace(":", "_");
        }
    }

    public class MovieSeanceImageLocalRecorder : ImageLocalRecorder
    {
        #region Params
        private readonly MovieSeanceImageRequest _request;
        #endregion

        #region Constructor
        public MovieSeanceImageLocalRecorder(MovieSeanceImageRequest request)
        {
            _request = request;
        }
        #endregion

        protected override string GetExtension()
        {
            return ".png";
        }

        public override string GetLocalPathFile()
        {
            // Backslash-separated for the local store, under the images-local-location app
            // setting, while the public and FTP forms use forward slashes.
            return string.Format("{0}\\Movies\\{1}\\Seances\\{2}\\{3}\\{4}\\{5}.png",
                ConfigurationManager.AppSettings["images-local-location"],
                _request.MovieId,
                _request.Date,
                _request.Room,
                _request.Format,
                _request.Time);
        }

        public override string GetPublicPathFile()
        {
            return string.Format("{0}/Movies/{1}/Seances/{2}/{3}/{4}/{5}.png",
                ConfigurationManager.AppSettings["images-public-location"],
                _request.MovieId,
                _request.Date,
                _request.Room,
                _request.Format,
                _request.Time);
        }

        public override string GetFtpDirectoryPath()
        {
            return string.Format("{0}/Movies/{1}/Seances/{2}/{3}/{4}",
                ConfigurationManager.AppSettings["ftp-host"],
                _request.MovieId,
                _request.Date,
                _request.Room,
                _request.Format);
        }

        public override string GetFtpFilePath()
        {
            // Appends the time-based file name to the directory that MakeFtpDir creates.
            return string.Format("{0}/{1}.png",
                GetFtpDirectoryPath(),
                _request.Time);
        }
    }
}
