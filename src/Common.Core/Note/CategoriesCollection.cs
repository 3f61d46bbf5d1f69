/*
 * Loads a JSON list of categories from a local file or an http address and maps a free-text name
 * to an image path. The constructor reads and deserializes the content into Model, which is set
 * only there. GetImage searches that Model.
 */
using System.IO;
using System.Web.Script.Serialization;
using Common.Core.Note;
using Common.Resources;
using Emiko.Service.Utilities;
using System;
using System.Linq;
using System.Net;

namespace Common.Core.Note
{
    public enum CollectionLoaderType
    {
        Award,
        Category
    }

    public interface ICollectionLoader
    {
        string GetImage(string name);
    }

    public interface ICollectionModel
    {
    }

    public class CategoriesCollectionModel : ICollectionModel
    {
        public CategoryElement[] Categories { get; set; }
    }

    public class CategoryElement
    {
        public CategoryItem Category { get; set; }
    }

    public class CategoryItem
    {
        public string Name { get; set; }
        public string Image { get; set; }
    }

    public class CategoryCollectionLoader : ICollectionLoader
    {
        public CategoriesCollectionModel Model { get; }

        public string GetImage(string name)
        {
            // Matching is a lower-cased, trimmed substring test of each category name within the
            // given name, and the first match wins. For example, "Best Drama Film" matches the
            // category "drama". A null name throws.
            var categoryElement = Model.Categories.FirstOrDefault(a => name.ToLower().Trim().Contains(a.Category.Name.ToLower().Trim()));
            // With no match, the default award image is returned. Otherwise the category's image
            // file is appended to the movie-categories base.
            return categoryElement == null 
                ? ImagesResources.DefaultAward 
                : $"{ImagesResources.MovieCategories}{categoryElement.Category.Image}";
        }

        public CategoryCollectionLoader(string pathFile)
        {
            if (Utility.IsNullOrEmpty(pathFile))
                throw new ArgumentNullException(nameof(pathFile));

            string content;
            // Any path containing "http" is downloaded with WebClient. Any other path must exist
            // on disk, or FileNotFoundException is thrown.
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

            // Empty content is rejected before deserializing.
            if (Utility.IsNullOrEmpty(content))
                throw new ArgumentNullException(nameof(content));

            Model = new JavaScriptSerializer().Deserialize<CategoriesCollectionModel>(content);
        }
    }
}
