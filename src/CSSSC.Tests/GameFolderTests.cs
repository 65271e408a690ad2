/*
 * Tests the pack install and remove action against a game folder kept in the current user's
 * registry under CSSOSC/gameDirpath. Each test builds a game folder inside its App's own copy of
 * the store (a csso subfolder plus an hl2.exe), records it with Keep, and starts the program. It
 * then selects a pack by its list index, clicks main_action, and checks the status label, the
 * button's caption, the dialogs and the files on disk. Index 0 is the pack fetched as
 * packs/ak47_redline.zip. Index 1 counts as installed when csso/custom/awp_asiimov exists.
 */
using System.IO;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using Xunit;

namespace CSSSC.Tests
{
    public class GameFolderTests
    {
        // A game folder as the folder dialog takes it, kept in the registry as setGameDir keeps it.
        private static string KeepGame(App app)
        {
            // Putting the folder under app.Store gives each test its own folder, since Store is a
            // fresh temp copy for every App.
            string game = Path.Combine(app.Store, "game");
            Directory.CreateDirectory(Path.Combine(game, "csso"));
            // An empty file is enough, because the tests only vary whether hl2.exe and csso exist.
            File.WriteAllText(Path.Combine(game, "hl2.exe"), "");
            Keep(game);
            return game;
        }

        /// <summary>
        /// CreateSubKey opens the key if it is already there, so this overwrites whatever an
        /// earlier test left in the registry.
        /// </summary>
        private static void Keep(string game) => Registry.CurrentUser.CreateSubKey("CSSOSC").SetValue("gameDirpath", game);

        /// <summary>
        /// The caption is read on the window's thread through Ui. It tells whether the program
        /// treats the selected pack as installed.
        /// </summary>
        private static string Action(App app) => app.Ui(() => app.Find<Button>("main_action").Text);

        [Fact]
        public void InstallUnpacksThePackIntoTheKeptGameFolder()
        {
            using (var app = new App())
            {
                string game = KeepGame(app);
                app.Start();
                app.Select(0);
                // Before installing, the caption offers download and install. After a successful
                // install it switches to "Удалить".
                Assert.Equal("Скачать и установить", Action(app));
                app.Click("main_action");
                app.WaitState("Пак установлен!");
                // The file must end up under csso/custom, keeping the pack's folder name from the
                // zip entries.
                Assert.True(File.Exists(Path.Combine(game, "csso/custom/ak47_redline/materials/models/weapons/v_models/rif_ak47/ak47.vmt")));
                Assert.Equal("Удалить", Action(app));
            }
        }

        [Fact]
        public void RemoveDeletesTheInstalledPack()
        {
            using (var app = new App())
            {
                // Creating this folder by hand is enough for the program to treat pack 1 as
                // installed, as the next assertion shows.
                string pack = Path.Combine(KeepGame(app), "csso/custom/awp_asiimov");
                Directory.CreateDirectory(Path.Combine(pack, "materials"));
                app.Start();
                app.Select(1);
                Assert.Equal("Удалить", Action(app));
                app.Click("main_action");
                // Removal reports through a message box rather than the status label. CloseDialog
                // answers it and returns its text.
                Assert.Equal("Пак удалён", app.CloseDialog());
                Assert.False(Directory.Exists(pack));
                // The caption is polled rather than asserted once, since it may change only after
                // the box has closed.
                App.WaitFor(() => Action(app) == "Скачать и установить" ? pack : null);
            }
        }

        [Fact]
        public void PackLeavingTheCustomFolderIsNotUnpacked()
        {
            using (var app = new App())
            {
                string game = KeepGame(app);
                // Replaces the store's pack with a zip whose second entry climbs out of the pack's
                // folder.
                using (var zip = new ZipOutputStream(File.Create(Path.Combine(app.Store, "packs/ak47_redline.zip"))))
                {
                    zip.PutNextEntry(new ZipEntry("ak47_redline/a.vmt"));
                    // Resolved against csso/custom, this entry would land at csso/evil.txt.
                    zip.PutNextEntry(new ZipEntry("../evil.txt"));
                }
                app.Start();
                app.Select(0);
                app.Click("main_action");
                app.WaitState("Ошибка распаковки");
                Assert.False(File.Exists(Path.Combine(game, "csso/evil.txt")));
                // Even the harmless first entry must not be left behind, so the whole pack is
                // refused.
                Assert.False(Directory.Exists(Path.Combine(game, "csso/custom/ak47_redline")));
            }
        }

        [Fact]
        public void PackThatCannotBeFetchedEndsInALoadError()
        {
            using (var app = new App())
            {
                KeepGame(app);
                // Without the zip, the server answers the pack's link with 404.
                File.Delete(Path.Combine(app.Store, "packs/ak47_redline.zip"));
                app.Start();
                app.Select(0);
                app.Click("main_action");
                app.WaitState("Ошибка загрузки");
            }
        }

        /// <summary>
        /// Each case spoils the kept game folder in one way: no registry key, no csso folder, or no
        /// hl2.exe. Every case must lead to a message box followed by the folder dialog.
        /// </summary>
        [Theory]
        [InlineData("none kept")]
        [InlineData("no csso")]
        [InlineData("no hl2.exe")]
        public void ActionWithoutAGoodGameFolderAsksForOne(string fault)
        {
            using (var app = new App())
            {
                string game = KeepGame(app);
                // Removes the key that KeepGame has just written.
                if (fault == "none kept") Registry.CurrentUser.DeleteSubKeyTree("CSSOSC");
                if (fault == "no csso") Directory.Delete(Path.Combine(game, "csso"));
                if (fault == "no hl2.exe") File.Delete(Path.Combine(game, "hl2.exe"));
                app.Start();
                app.Select(0);
                app.Click("main_action");
                Assert.Equal("Необходимо выбрать папку с игрой", app.CloseDialog());
                // The folder dialog has no message field, so CloseDialog gives its title instead.
                Assert.Equal("Browse For Folder", app.CloseDialog()); // Mono's folder dialog
            }
        }
    }
}
