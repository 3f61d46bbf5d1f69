/*
 * Loads a JSON list of named images from a local file or an http source, then maps a free-text
 * name to an image path. The constructor reads and deserializes the content once into Model.
 * GetImage then searches Model and prefixes the match with the directory each subclass supplies,
 * awards or VODs. When nothing matches, it falls back to the default award image.
 */
using System.IO;
using System.Web.Script.Serialization;
using Common.Core.Note;
using Common.Resources;
using Emiko.Service.Utilities;
using System;
using System.Linq;
using System.Net;

namespace Common.Core.Images.Collections
{
    public class ImagesCollectionModel : ICollectionModel
    {
        public ImageElement[] Images { get; set; }

        public override string ToString()
        {
            // A null Images array reports 0 rather than throwing.
            var count = Images?.Length ?? 0;
            return $"images : {count}";
        }
    }

    public class AwardsCollectionLoader : ImagesCollectionLoader
    {
        public AwardsCollectionLoader(string pathFile)
            : base(pathFile)
        { }

        protected override string GetDirectory()
        {
            return ImagesResources.AwardsDirectory;
        }
    }

    public class VodsCollectionLoader : ImagesCollectionLoader
    {
        public VodsCollectionLoader(string pathFile)
            :base(pathFile)
        { }

        protected override string GetDirectory()
        {
            return ImagesResources.VodsDirectory;
        }
    }

    public abstract class ImagesCollectionLoader : ICollectionLoader
    {
        #region Method
        protected abstract string GetDirectory();
        #endregion

        #region Getter & Setter
        public ImagesCollectionModel Model { get; }
        #endregion

        public string GetImage(string name)
        {
            // An entry matches when the requested name contains the entry's name, compared trimmed
            // and case-insensitively, and the first match in file order wins; e.g. the name "Best
            // Oscar Winner" matches an entry named "oscar".
            var imageElement = Model.Images.FirstOrDefault(a => name.ToLower().Trim().Contains(a.Image.Name.ToLower().Trim()));
            return imageElement == null
                ? ImagesResources.DefaultAward
                : $"{GetDirectory()}{imageElement.Image.Path}";
            
        }

        protected ImagesCollectionLoader(string pathFile)
        {
            if (Utility.IsNullOrEmpty(pathFile))
                throw new ArgumentNullException(nameof(pathFile));

            string content;
            // Any path containing "http" anywhere is treated as remote and downloaded; anything
            // else must be an existing local file.
            if (!pathFile.Contains("http"))
            {
                if (!File.Exists(pathFile))
                    throw new FileNotFoundException(pathFile);

                content = File.ReadAllText(pathFile);
            }
            else
            {
                using (var wc = new WebClient())
                {
                    content = wc.DownloadString(pathFile);
                }
            }

            // Empty content from either source is rejected before deserialization.
            if(Utility.IsNullOrEmpty(content))
                throw new ArgumentNullException(nameof(content));

            Model = new JavaScriptSerializer().Deserialize<ImagesCollectionModel>(content);
        }
    }
}
