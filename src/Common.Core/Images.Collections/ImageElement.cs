/*
 * Wraps an image's name and path for display: the wrapper's ToString gives an empty string when no
 * image is set, otherwise the image's text.
 */
namespace Common.Core.Images.Collections
{
    public class ImageElement
    {
        public ImageItem Image { get; set; }

        public override string ToString()
        {
            return Image?.ToString() ?? string.Empty;
        }
    }

    public class ImageItem
    {
        public string Name { get; set; }
        public string Path { get; set; }

        public override string ToString()
        {
            return $"Name : {Name} - Path : {Path}";
        }
    }
}
