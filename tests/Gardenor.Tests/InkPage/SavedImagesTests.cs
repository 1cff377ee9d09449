/*
 * Writes two picture entries through SaveImageConfigure into a config folder made for this test,
 * loads the file again and checks that the second entry comes back with its position, size and
 * path parsed. The constructor points XDG_CONFIG_HOME at that folder before any SaveImageConfigure
 * call, and Dispose restores the earlier value and deletes the folder.
 */
using System;
using System.IO;
using Gardenor.Welnovo.InkPage;
using Xunit;

namespace Gardenor.Tests.InkPage
{
    /// <summary>
    /// Pictures on the page outlive the session: at close SaveImage writes their list through
    /// SaveImageConfigure, and at the next start InkCanvasControl reads it back node by node.
    /// </summary>
    public class SavedImagesTests : IDisposable
    {
        private readonly string configHome = Path.Combine(Path.GetTempPath(), "inkpage-config-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured when the instance is built, before the constructor below replaces the variable,
        /// so Dispose can put it back; it is null when the variable was unset.
        /// </summary>
        private readonly string previousConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

        public SavedImagesTests()
        {
            // Mono puts ApplicationData, where the list is kept, under XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }

        [Fact]
        public void ImageListWrittenAtCloseIsReadAtStart()
        {
            SaveImageConfigure.CreateFile();
            // Row i holds the position and the size of picture i as comma-separated text; the
            // second row checks that values such as 1130 and 1728.4 survive the round trip as
            // doubles.
            string[,] images = { { "96,50.5", "300,200" }, { "96,1130", "1728.4,972" } };
            for (int i = 0; i < 2; i++)
            {
                // Each picture gets its node before its three values are written at index i.
                SaveImageConfigure.CreateImageNode();
                SaveImageConfigure.WriteImageNode(SaveImageConfigure.PositionNode, images[i, 0], i);
                SaveImageConfigure.WriteImageNode(SaveImageConfigure.SizeNode, images[i, 1], i);
                SaveImageConfigure.WriteImageNode(SaveImageConfigure.PathNode, Path.Combine(SaveImageConfigure.ImageFilePath, i + ".png"), i);
            }

            SaveImageConfigure.LoadFile();
            dynamic second = SaveImageConfigure.ReadImageNode(1);

            Assert.Equal(2, SaveImageConfigure.GetNodeCount());
            Assert.Equal(96.0, (double)second.Position.X);
            Assert.Equal(1130.0, (double)second.Position.Y);
            Assert.Equal(1728.4, (double)second.Size.Width);
            Assert.Equal(972.0, (double)second.Size.Height);
            Assert.Equal(Path.Combine(SaveImageConfigure.ImageFilePath, "1.png"), (string)second.Path);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", previousConfigHome);
            if (Directory.Exists(configHome))
            {
                Directory.Delete(configHome, true);
            }
        }
    }
}
