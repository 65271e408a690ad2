/*
 * Checks that the started main window has its background image and icon loaded.
 */
using Xunit;

namespace CSSSC.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowLoadsItsArt()
        {
            using (var app = new App())
            {
                app.Start();
                Assert.NotNull(app.Ui(() => app.Form.BackgroundImage));
                Assert.NotNull(app.Ui(() => app.Form.Icon));
            }
        }
    }
}
