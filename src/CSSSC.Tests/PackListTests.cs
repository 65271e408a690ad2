/*
 * Tests the pack list that the program loads from the server's apps/getAddons.php. They cover the
 * names listed at start, the error state when the server is down, refreshing, the type filter, the
 * details shown for a selected pack, and the check against the published build. The expected names
 * and details come from addons.json in each App's copied store, and Listed reads the list on the
 * window's thread.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CSSSC.Tests
{
    public class PackListTests
    {
        /// <summary>
        /// Casting assumes the list holds plain strings, the pack names.
        /// </summary>
        private static string[] Listed(App app) => app.Ui(() => app.Find<ListBox>("skinsList").Items.Cast<string>().ToArray());

        [Fact]
        public void StartListsTheStoresPacks()
        {
            using (var app = new App())
            {
                app.Start();
                Assert.Equal(new[] { "AK-47 | Красная линия", "AWP | Азимов", "Перчатки | Ночь", "Интерфейс | Минимал" }, Listed(app));
            }
        }

        [Fact]
        public void StartWithoutTheServerTellsOfTheErrorAndLetsRefresh()
        {
            using (var app = new App())
            {
                // With the server stopped before Start, the list request fails, so Start waits for
                // the error status instead of the success one.
                app.Server.Stop();
                app.Start("Ошибка загрузки");
                // The refresh button stays enabled after the failure, so the list can be fetched
                // again.
                Assert.True(app.Ui(() => app.Find<Button>("updatebut").Enabled));
                Assert.Empty(Listed(app));
            }
        }

        [Fact]
        public void RefreshShowsAPackAddedAfterTheStart()
        {
            using (var app = new App())
            {
                app.Start();
                string json = Path.Combine(app.Store, "addons.json");
                JArray addons = JArray.Parse(File.ReadAllText(json));
                // The new entry's link and image are relative to the store. The server makes them
                // absolute when it serves the list.
                addons.Add(new JObject { ["id"] = 5, ["name"] = "Новый пак", ["author"] = "A", ["desc"] = "D", ["link"] = "packs/new.zip", ["image"] = "images/new.png", ["path"] = "new", ["type"] = "nova" });
                File.WriteAllText(json, addons.ToString());
                // PerformClick runs on the window's thread, and the status is then polled until
                // the reload has finished.
                app.Ui(() => app.Find<Button>("updatebut").PerformClick());
                app.WaitState("Список паков успешно загружен!");
                Assert.Equal("Новый пак", Listed(app).Last());
            }
        }

        [Fact]
        public void FilterShowsJustTheMatchingPacks()
        {
            using (var app = new App())
            {
                app.Start();
                var filter = app.Find<ComboBox>("filterBox");
                // Setting the item and reading the list in one Ui call means the filter's change
                // handler has already run before the read.
                string[] Filtered(string item) => app.Ui(() => { filter.SelectedItem = item; return Listed(app); });
                Assert.Equal(new[] { "AK-47 | Красная линия" }, Filtered("Штурмовые"));
                // The item text must match the combo box's entry exactly, leading spaces included.
                Assert.Equal(new[] { "AWP | Азимов" }, Filtered("   AWP"));
                // A filter that matches no pack empties the list.
                Assert.Empty(Filtered("   SSG-08"));
                Assert.Equal(new[] { "Перчатки | Ночь" }, Filtered("Руки/Перчатки"));
                Assert.Equal(new[] { "Интерфейс | Минимал" }, Filtered("Оформление"));
                Assert.Equal(4, Filtered("Все").Length);
            }
        }

        [Fact]
        public void SelectingAPackShowsItsAuthorDescriptionAndPreview()
        {
            using (var app = new App())
            {
                app.Start();
                app.Select(1);
                var preview = app.Find<PictureBox>("previewIMG");
                // The preview arrives from the server after the selection, so the test waits until
                // Image is set. 64 is the width of that pack's image in the store.
                App.WaitFor(() => app.Ui(() => preview.Image));
                Assert.Equal(64, app.Ui(() => preview.Image.Width));
                Assert.Equal("Автор: Kestrel", app.Ui(() => app.Find<TabPage>("desc").Text));
                Assert.Equal("Бело-оранжевая раскраска для AWP.", app.Ui(() => app.Find<RichTextBox>("descRT").Text));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void UpdateCheckTellsOfABuildOfAnotherSize(bool otherSize)
        {
            // With otherSize, the server publishes a different assembly as CSSSC.exe. Otherwise it
            // publishes the program's own file, so the sizes match.
            using (var app = new App(otherSize ? typeof(AddonServer.AddonServer).Assembly.Location : null))
            {
                app.Start();
                if (otherSize) Assert.Equal("Доступно обновление!", app.CloseDialog());
                // The pause gives a late update notice time to appear before the test asserts that
                // none is open.
                Thread.Sleep(1000);
                Assert.False(app.DialogOpen);
            }
        }
    }
}
