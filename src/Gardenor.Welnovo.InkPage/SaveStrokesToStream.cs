/*
 * Writes a stroke collection to one fixed ink file in the configuration folder and reads it back.
 */
using System.IO;
using System.Windows.Ink;

namespace Gardenor.Welnovo.InkPage
{
    public sealed class SaveStrokesToStream : ISave
    {
        private static readonly string InkFilePath = Path.Combine(ConfiguretionManager.DefalutConfigurePath, "WelnovoWhiteBoard.ink");
        public void Save(object obj)
        {
            if (!(obj is StrokeCollection))
            {
                return;
            }
            // File.Create overwrites any earlier file. Objects other than a StrokeCollection are
            // ignored without error.
            using (var fs = File.Create(InkFilePath))
            {
                (obj as StrokeCollection).Save(fs);
            }
        }

        public StrokeCollection StrokesFromStream()
        {
            StrokeCollection strokes = new StrokeCollection();
            // A missing or zero-length file gives an empty collection instead of an error.
            if (File.Exists(InkFilePath))
            {
                using (var fs = File.Open(InkFilePath, FileMode.OpenOrCreate))
                {
                    if (fs.Length > 0)
                    {
                        strokes = new StrokeCollection(fs);
                    }
                }
            }
            return strokes;
        }
    }
}
