/*
 * Holds the site paths of the image folders and the full paths of the JSON data files, which are
 * found in a Resources folder beside the assembly's own file.
 */
using System;
using System.IO;

namespace Common.Resources
{
    public static class ImagesResources
    {
        public const string AwardsDirectory = "/images/awards/";
        public const string VodsDirectory = "/images/vods/";
        public const string MovieCategories = "/images/categories/";
        public const string DefaultAward = "/images/awards/default.png";
    }

    /// <summary>
    /// The data files shipped in the Resources folder beside the library.
    /// </summary>
    public static class FilesResources
    {
        /// <summary>
        /// Static initializers run in textual order, so Folder must stay above the fields that
        /// combine with it.
        /// </summary>
        private static readonly string Folder = Path.Combine(
            Path.GetDirectoryName(new Uri(typeof(FilesResources).Assembly.CodeBase).LocalPath), "Resources");

        public static readonly string Awards = Path.Combine(Folder, "awards.json");
        public static readonly string Categories = Path.Combine(Folder, "categories.json");
    }
}
