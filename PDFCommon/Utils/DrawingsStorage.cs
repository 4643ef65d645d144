/*
 * The user's saved stamp drawings (quick signatures), one XAML file per stamp id in the app's
 * data folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media;
using MSAppNS;

namespace PDFCommon.Utils
{
    public class DrawingsStorageItem
    {
        public string Id { get; set; }

        public Drawing Drawing { get; set; }
    }

    public static class DrawingsStorage
    {
        private static readonly string Folder = Path.Combine(PathConstants.ApplicationDataDirectory, "Drawings");

        /// <summary>
        /// Null when no drawing is saved under the id; without images, bitmap parts are left out.
        /// </summary>
        public static Drawing LoadDrawing(string stampId, bool loadImages)
        {
            var file = Path.Combine(Folder, stampId + ".xaml");
            if (!File.Exists(file))
                return null;

            var drawing = (Drawing)XamlReader.Parse(File.ReadAllText(file));
            return loadImages ? drawing : WithoutImages(drawing);
        }

        private static Drawing WithoutImages(Drawing drawing)
        {
            if (drawing is ImageDrawing)
                return null;

            if (drawing is DrawingGroup group)
            {
                foreach (var child in group.Children.ToList())
                {
                    if (WithoutImages(child) == null)
                        group.Children.Remove(child);
                }
            }

            return drawing;
        }
    }
}
