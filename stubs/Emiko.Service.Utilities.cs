// Stand-in for Emiko.Service.Utilities, the maker's utility library, which is not at hand:
// only the members that this library calls, written from its callers.
using System;
using System.Net;

namespace Emiko.Service.Utilities
{
    public static class Utility
    {
        public static bool IsNullOrEmpty(string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }

    public static class FtpTools
    {
        /// <summary>
        /// Creates on the FTP server each missing folder of the path of url.
        /// </summary>
        public static void MakeFtpDir(string url, string user, string password)
        {
            var uri = new Uri(url);
            var path = uri.GetLeftPart(UriPartial.Authority);
            foreach (var folder in uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                path = string.Format("{0}/{1}", path, folder);
                var request = (FtpWebRequest)WebRequest.Create(path);
                request.Method = WebRequestMethods.Ftp.MakeDirectory;
                request.Credentials = new NetworkCredential(user, password);
                try
                {
                    request.GetResponse().Close();
                }
                catch (WebException e) when ((e.Response as FtpWebResponse)?.StatusCode == FtpStatusCode.ActionNotTakenFileUnavailable)
                {
                    // the folder is already there
                }
            }
        }
    }
}

namespace Emiko.Service.Utilities.Extensions
{
    public static class StringExtensions
    {
        public static bool IsNullOrEmpty(this string value)
        {
            return Utility.IsNullOrEmpty(value);
        }
    }
}
