/*
 * Checks that three preview resources in MainMenuAdder.Properties load as Bitmap objects.
 */
using System.Drawing;
using Xunit;
using MainMenuAdder.Properties;

namespace Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void PreviewsComeOutAsBitmaps()
        {
            Assert.IsType<Bitmap>(Resources.campaign0);
            Assert.IsType<Bitmap>(Resources.multiplayer11);
            Assert.IsType<Bitmap>(Resources.unknown_map);
        }
    }
}
