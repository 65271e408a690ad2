using System.Windows.Forms;
using Xunit;

namespace CSSSC.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowLoadsItsArt()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            using (var form = new Form1())
            {
                Assert.NotNull(form.BackgroundImage);
                Assert.NotNull(form.Icon);
            }
        }
    }
}
