/*
 * Lets the user browse a remotely hosted list of addon packs, filter them by weapon or category,
 * preview them, and install or remove them under the game's csso/custom folder. On load the form
 * creates a temp folder, reads the saved game directory from the current user's registry, fills
 * the filter combo, fetches and parses the JSON pack list into skins, and checks for a newer
 * executable on a worker thread. skinsIDS maps each visible list row back to an index in skins, so
 * filterList must rebuild both together before any row index is used. Installing downloads a zip
 * into temp, verifies every entry lands inside csso/custom, then extracts it, while a 200 ms timer
 * reports progress from the growing file's size.
 */
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft;
using Microsoft.Win32;
namespace CSSSC
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        public Form1()
        {
            InitializeComponent();
        }

        private TabControl toolWin;
        private TabPage desc;
        private TabPage preview;
        private ListBox skinsList;
        private Button main_action;
        private ProgressBar progressBar1;
        private Label currentState;
        private RichTextBox descRT;
        private PictureBox previewIMG;
        private Button setGamedir;
        private Button updatebut;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// downloading, filesize, filepath and downloaded are shared between loadPack on a worker
        /// thread and timer1_Tick on the UI thread; the timer reports progress only while
        /// downloading is true and filesize is positive.
        /// </summary>
        private bool downloading = false;
        private int filesize = 0;
        private string filepath = "";
        private int downloaded = 0;
        private ComboBox filterBox;

        /// <summary>
        /// One entry of the pack list: type is matched against getNum's codes for filtering, path
        /// is the folder relative to csso/custom whose existence marks the pack as installed, and
        /// the preview image is fetched lazily and cached.
        /// </summary>
        public class AddonInfo
        {

            public int id;
            public string name, author, desc, type;
            public string link, image;
            public bool installed;
            private bool pic_loaded;
            public bool pack_loaded;
            public string path;
            private System.Drawing.Bitmap IMG;

            public AddonInfo(int id,string name, string author, string desc, string link, string image, string path,string type)
            {
                this.id = id;
                this.name = name;
                this.author = author;
                this.desc = desc;
                this.link = link;
                this.image = image;
                installed = false;
                pic_loaded = false;
                pack_loaded = false;
                this.path = path;
                this.type = type;
            }

            /// <summary>
            /// Downloads the image URL on the first call and caches the Bitmap, so later selections
            /// of the same pack need no network access; if the download or decode throws,
            /// pic_loaded stays false and the next call tries again.
            /// </summary>
            public async Task<Bitmap> GetImage()
            {
                if (!pic_loaded)
                {
                    var client = new WebClient();
                    var stream = new MemoryStream(await client.DownloadDataTaskAsync(image));
                    IMG = new Bitmap(stream);
                    pic_loaded = true;
                }
          
                return IMG;
            }
        };
        /// <summary>
        /// skins holds every parsed pack in JSON order; skinsIDS holds, for each row currently in
        /// skinsList, the index of that row's pack in skins.
        /// </summary>
        private List<AddonInfo> skins = new List<AddonInfo> ();
        private HttpClient client = new HttpClient();

        private String gameDir = "";
        private List<int> skinsIDS = new List<int>();
        private WebClient myWebClient = new WebClient();

        public void showMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
        }

        /// <summary>
        /// Hides the description/preview tabs and the install button while no pack is selected, so
        /// main_action is not clicked without a selection.
        /// </summary>
        public void toggleTool(bool state = true)
        {
            toolWin.Visible = state;
            main_action.Visible = state; 
        }

        /// <summary>
        /// Creates the relative temp folder where downloaded zips are written as id.zip; Create
        /// does nothing when the folder already exists.
        /// </summary>
        public void CheckDir()
        {
            DirectoryInfo tempDir = new DirectoryInfo("temp");
            tempDir.Create();
            
        }

        /// <summary>
        /// Stores the game directory as value gameDirpath under HKCU\CSSOSC and also updates the
        /// in-memory gameDir used by every path built later.
        /// </summary>
        private void setRegistry(string path)
        {
            RegistryKey rk = Registry.CurrentUser;
            RegistryKey skey = rk.CreateSubKey("CSSOSC");
            skey.SetValue("gameDirpath", path);
            skey.Close();
            gameDir = path;
        }
        /// <summary>
        /// When the key or value is absent, an empty path is written and kept; CheckGameDir treats
        /// the empty string as no directory chosen.
        /// </summary>
        private void getRegistry()
        {
            RegistryKey rk = Registry.CurrentUser;
            RegistryKey skey = rk.OpenSubKey("CSSOSC");
            if (skey == null || skey.GetValue("gameDirpath") == null) setRegistry("");
            else
            {
                gameDir = skey.GetValue("gameDirpath").ToString();
            }
            skey?.Close();
        }
        private async void Form1_Load(object sender, EventArgs e)
        {
            CheckDir();
            getRegistry();
            // checkType maps a combo index to a category by counting these rows, so headers and
            // their indented entries must keep the same order and counts as the code table in
            // getNum and the counters array in checkType.
            string[] items = new string[] { 
                "Все", 
                "Штурмовые",
                     "   AK-47",
                     "   M4A1-S",
                     "   M4A4",
                     "   Famas",
                     "   Galil-AR",
                     "   AUG",
                     "   SG-553",
                "Снайперское",
                     "   AWP",
                     "   SSG-08",
                     "   Scar-20",
                     "   G3SG1",
                "Дробовики",
                     "   MAG-7",
                     "   Нова",
                     "   XM-1014",
                     "   Sawed-Off",
                "ПП",
                     "   P90",
                     "   UMP-45",
                     "   MP5-SD",
                     "   MP7",
                     "   MP9",
                     "   MAC-10",
                     "   Бизон",
                "Пулемёты",
                     "   Негев",
                     "   M-249",
                "Пистолеты",
                     "   Deagle",
                     "   USP-S",
                     "   P-2000",
                     "   Glock-18",
                     "   Tec-9",
                     "   Five-Seven",
                     "   CZ-75",
                     "   Dual Berettas",
                     "   P-250",
                "Ножи",
                     "   нож1",
                     "   нож2",    
                     "   нож3",    
                     "   нож4",    
                     "   нож5",    
                     "   нож6",    
                     "   нож7",    
                     "   нож8",    
                     "   нож9",    
                     "   нож10",    
                     "   нож11",    
                     "   нож12",    
                     "   нож13",    
                     "   нож14",    
                     "   нож15",    
                     "   нож16",    
                     "   нож17",    
                     "   нож18",    
                     "   нож19",    
                     "   нож20",    
                     "   нож21",
                "Руки/Перчатки",
                "Оформление",
                    "   Интерфейс",
                    "   Фоны",
                    "   Музыка",
                    "   Шейдеры"
            };
            filterBox.Items.AddRange(items);
            // loadData is not awaited, so the update check below starts while the list is still
            // loading; any exception from the check is discarded.
            loadData();
            try
            {
                await Task.Run(() => checkVersion());
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Treats any difference between the running executable's length in bytes and the
        /// Content-Length of UpdateUrl as an available update, then shows a notice and opens the
        /// URL through the shell.
        /// </summary>
        private async Task checkVersion()
        {
            string cur_path = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string rem_path = Properties.Settings.Default.UpdateUrl;
            int cur_size = (int)new FileInfo(cur_path).Length;
            int rem_size = GetFileSize(rem_path);
            if (cur_size != rem_size)
            {
                showMessage("Внимание", "Доступно обновление!");
                Process.Start(rem_path);
            }
        }

        /// <summary>
        /// Disables filtering and refresh, clears the list and hides the tools while loading;
        /// refresh is re-enabled whatever happens, but filterBox is re-enabled only at the end of a
        /// successful loadjson.
        /// </summary>
        private async void loadData()
        {

            filterBox.SelectedIndex = 0;
            filterBox.Enabled = false;
            updatebut.Enabled = false;
            skinsList.Items.Clear();
            toggleTool(false);
            setState("Загрузка...", 1);
            try
            {
                await loadjson();
                setState("Список паков успешно загружен!", 100);
            }
            catch (System.Exception)
            {
                setState("Ошибка загрузки", 0);
            }
            updatebut.Enabled = true;
        }

        /// <summary>
        /// Expects a JSON array of objects with id, name, author, desc, link, image, path and type;
        /// a missing key yields a null token whose ToString call throws, aborting the whole load
        /// into loadData's error state, while a non-numeric id leaves id at 0.
        /// </summary>
        public async Task loadjson()
        {
            skins.Clear();
                string res = await GetSkins(Properties.Settings.Default.AddonsUrl);
                setState("Обработка", 50);
                JArray o = JsonConvert.DeserializeObject<JArray>(res);
                for (int i = 0;i < o.Count();i++)
                {
                    int id0 = 0;
                    int.TryParse(o[i]["id"].ToString(), out id0);
                    AddonInfo info = new AddonInfo(id0, o[i]["name"].ToString(), o[i]["author"].ToString(), o[i]["desc"].ToString(), o[i]["link"].ToString(), o[i]["image"].ToString(), o[i]["path"].ToString(), o[i]["type"].ToString());
                    
                        skins.Add(info);
                        // Rebuilds the visible list after each added pack, so it always shows
                        // every pack parsed so far under the "all" filter.
                        filterList(0);

             }
            filterBox.Enabled = true;
        }



        public async Task<string> GetSkins(string url)
        {
            return await client.GetStringAsync(url);
        }

        /// <summary>
        /// Resolves both paths to absolute form and requires the result to start with the base
        /// folder plus a trailing separator, compared case-insensitively. Example: base
        /// C:\g\csso\custom with relative ..\x resolves to C:\g\csso\x, which lacks the prefix
        /// C:\g\csso\custom\, so false; the separator also keeps a sibling like custom2 from
        /// matching. An empty relative path resolves to the base itself and returns false, as does
        /// any path that makes GetFullPath throw.
        /// </summary>
        private static bool IsInsideFolder(string baseDir, string relative)
        {
            try
            {
                char[] seps = new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
                string root = Path.GetFullPath(baseDir).TrimEnd(seps) + Path.DirectorySeparatorChar;
                string full = Path.GetFullPath(Path.Combine(baseDir, relative)).TrimEnd(seps);
                return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sets the installed flag that main_action_Click branches on, and the matching button
        /// label, from whether the pack's folder currently exists inside csso/custom.
        /// </summary>
        private void checkInstall(int index)
        {
            if (IsInsideFolder(gameDir + "/csso/custom", skins[index].path) && Directory.Exists(gameDir + "/csso/custom/" + skins[index].path))
            {
                skins[index].installed = true;
                main_action.Text = "Удалить";

            }
            else
            {
                skins[index].installed = false;
                main_action.Text = "Скачать и установить";
            }
        }

        /// <summary>
        /// Without a valid game directory it prompts for one and stops. Otherwise it either
        /// downloads and extracts the pack, moving the bar through 20, 20–60 during download, 60
        /// and 100, or deletes its folder; checkInstall afterwards refreshes the flag and label.
        /// </summary>
        private async void main_action_Click(object sender, EventArgs e)
        {
            if (!CheckGameDir(gameDir))
            {
                showMessage("Ошибка", "Необходимо выбрать папку с игрой");
                setGameDir();
                return;
            }
            int index = skinsIDS[skinsList.SelectedIndex];
            if (!skins[index].installed)
            {
                main_action.Enabled = false;
                setState("Загрузка пака...", 20);
                // The zip is named after the pack id, and filepath lets timer1_Tick measure this
                // same file while it grows.
                string filename = "temp/" + (skins[index].id).ToString() + ".zip";

                filepath = filename;
                // Download and extraction block, so they run through Task.Run; the setState calls
                // after each await resume on the UI thread.
                if (await Task.Run(() => loadPack(index, filename))) setState("Распаковка пака...", 60);
                else
                {
                    setState("Ошибка загрузки", 0);
                    main_action.Enabled = true;
                    return;
                }
                if (await Task.Run(() => unZipPack(index, filename))) setState("Пак установлен!", 100);
                else
                {
                    setState("Ошибка распаковки", 0);
                    main_action.Enabled = true;
                    return;
                }
                checkInstall(index);
            }
            else
            {
                // Only a pack path that resolves inside csso/custom is deleted, recursively;
                // otherwise nothing is removed and only the state is rechecked.
                if (IsInsideFolder(gameDir + "/csso/custom", skins[index].path))
                {
                    Directory.Delete(gameDir + "/csso/custom/" + skins[index].path, true);
                    showMessage("Успешно!", "Пак удалён");
                }
                checkInstall(index);
            }
            main_action.Enabled = true;
        }

        /// <summary>
        /// Checks every entry name first and returns false before anything is written if any entry
        /// would land outside csso/custom; only then is the whole archive extracted with no file
        /// filter. Any exception also yields false.
        /// </summary>
        private async Task<bool> unZipPack(int index, string filename)
        {
            try
            {
                string target = gameDir + "/csso/custom";
                using (ZipFile zip = new ZipFile(filename))
                {
                    foreach (ZipEntry entry in zip)
                    {
                        if (!IsInsideFolder(target, entry.Name)) return false;
                    }
                }
                FastZip file = new FastZip();
                file.ExtractZip(filename, target, null);
                return true;
            }
            catch (System.Exception e)
            {
                return false;
            }
        }

        /// <summary>
        /// Maps the WebClient's 0–100 percent onto the 20–60 band in steps of 4: 57% gives 57/10 =
        /// 5, times 4 = 20, so the bar shows 40; the text shows received and total size in KiB.
        /// </summary>
        private void DownloadProgressCallback(object sender, DownloadProgressChangedEventArgs e)
        {
            int percentage = (e.ProgressPercentage / 10) * 4;
            int bytesRec = (int)e.BytesReceived;
            int totalBytes = (int)e.TotalBytesToReceive;
            string state = (bytesRec / 1024).ToString() + "/"+(totalBytes / 1024);
            setState(state, (byte)(20 + percentage));
        }
        /// <summary>
        /// Sets downloading so the timer starts polling, takes the expected size from a HEAD
        /// request, then downloads synchronously to filename; the flag is cleared on both success
        /// and failure.
        /// </summary>
        private async Task<bool> loadPack(int index, string filename)
        {
            downloading = true;
            try
            {
                string link = skins[index].link;
                CheckDir();


                // Removing before adding keeps a single progress handler attached to the shared
                // myWebClient across repeated downloads.
                myWebClient.DownloadProgressChanged -= new DownloadProgressChangedEventHandler(DownloadProgressCallback);
                myWebClient.DownloadProgressChanged += new DownloadProgressChangedEventHandler(DownloadProgressCallback);
                

                myWebClient.DownloadFileCompleted += new AsyncCompletedEventHandler(
                    (object s, AsyncCompletedEventArgs e) =>
                    {
                        
                    }
                );

               // filesize is 0 when Content-Length is missing or not an int, and timer1_Tick then
               // shows no download progress.
               filesize = GetFileSize(link);
               myWebClient.DownloadFile(new Uri(link), filename);
                downloading = false;
                return true;
            }
            catch(System.Exception e)
            {
                downloading = false;
                return false;
            }
        }

        

        /// <summary>
        /// value is cast straight into the progress bar, whose default range is 0 to 100.
        /// </summary>
        public void setState(string text, byte value = 0)
        {
            progressBar1.Value = value;
            currentState.Text = text;
        }

        /// <summary>
        /// Sends a HEAD request and returns Content-Length parsed as int, or 0 if the header is
        /// absent or unparsable; request failures are thrown to the caller.
        /// </summary>
        public int GetFileSize(string url)
        {
            int sizeInBytes = 0;

            System.Net.WebRequest webRequest =
                System.Net.WebRequest.Create(url);
            webRequest.Method = "HEAD";

            using (System.Net.WebResponse webResponse =
                        webRequest.GetResponse())
            {
                int fileSize;
                if (Int32.TryParse(
                        webResponse.Headers.Get("Content-Length"),
                        out fileSize))
                {
                    sizeInBytes = fileSize;
                }
            }
            return sizeInBytes;
        }

        /// <summary>
        /// A SelectedIndex of -1 hides the tools; otherwise it refreshes install state, shows the
        /// author in the tab caption and the description, then awaits the cached preview, falling
        /// back to ErrorImage at normal size if loading fails.
        /// </summary>
        private async void skinsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            int index = skinsList.SelectedIndex < 0 ? -1 : skinsIDS[skinsList.SelectedIndex];
            if (index < 0)
            {
                toggleTool(false);
                return;
            }
            toggleTool(true);

            checkInstall(index);

            desc.Text = "Автор: "+skins[index].author;
            descRT.Text = skins[index].desc;

            try
            {

                previewIMG.Image = await skins[index].GetImage();
                previewIMG.SizeMode = PictureBoxSizeMode.StretchImage;
            }
            catch (System.Exception error)
            {
                previewIMG.Image = previewIMG.ErrorImage;
                previewIMG.SizeMode = PictureBoxSizeMode.Normal;
            }
        }

        /// <summary>
        /// A folder is accepted when it has a csso subfolder and either contains hl2.exe or its
        /// last backslash-separated segment is exactly sourcemods. Example: D:\Games\sourcemods
        /// passes without hl2.exe if D:\Games\sourcemods\csso exists.
        /// </summary>
        private bool CheckGameDir(string path)
        {
            if (path.Equals("")) return false;
            if (!Directory.Exists(path + "/csso")) return false;

            if (!path.Split('\\')[path.Split('\\').Count() - 1].Equals("sourcemods")) 
                if (!File.Exists(path + "/hl2.exe")) return false;
            return true;
        }

        /// <summary>
        /// Re-opens the dialog recursively after each rejected folder until a valid one is chosen
        /// or the dialog is cancelled.
        /// </summary>
        private void setGameDir()
        {
            FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                if (CheckGameDir(folderBrowserDialog1.SelectedPath))
                {
                    setRegistry(folderBrowserDialog1.SelectedPath);
                    showMessage("Успешно!", "Папка с игрой выбрана");
                }
                else
                {
                    showMessage("Ошибка", "Данная папка не содержит игру");
                    setGameDir();
                }
            }
        }

        private void setGamedir_Click(object sender, EventArgs e)
        {
            setGameDir();
        }

        private void updatebut_Click(object sender, EventArgs e)
        {
            loadData();
        }

        /// <summary>
        /// Maps the partial file's length onto the 20–60 band: 3 MiB of a 12 MiB pack gives 3/12*40
        /// = 10, so the bar shows 30. If the file cannot be read yet, a generic loading state at 20
        /// is shown.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            if (downloading && filesize > 0)
            {
                try
                {
                    downloaded = (int)new FileInfo(filepath).Length;
                    int delta = (int)((float)downloaded / filesize * 40);
                    string state = "Загрузка: " + (downloaded / 1024).ToString() + "/" + (filesize / 1024).ToString();
                    setState(state, (byte)(20 + delta));
                }
                catch (Exception exc)
                {
                    setState("Загрузка...", 20);
                }
            }
        }
        /// <summary>
        /// Returns the position of type in a fixed code table, or -1 for an unknown code; codes are
        /// grouped in the same order as the filter combo's categories so checkType can test ranges.
        /// </summary>
        private int getNum(string type) {
            string[] types = new string[] { "ak47", "m4a1", "m4a4", "famas", "galil", "aug", "sg553", "awp", "ssg08", "scar20", "g3sg1", "mag7", "nova", "xm1014", "sawedoff", "p90", "ump45", "mp5", "mp7", "mp9", "mac10", "bizon", "negev", "m249", "deagle", "usp", "p2000", "glock", "tec9", "fiveseven", "cz75", "elite", "p250", "knife1",  "knife2",  "knife3",  "knife4",  "knife5",  "knife6",  "knife7",  "knife8",  "knife9",  "knife10",  "knife11",  "knife12",  "knife13",  "knife14",  "knife15",  "knife16",  "knife17",  "knife18",  "knife19",  "knife20",  "knife21", "arms", "hud", "theme", "music", "shaders"};
            for (int i = 0; i < types.Count();i++)
            {
                if (types[i].Equals(type)) return i;
            }
            return -1;
        }

        private bool checkType(string type, int sel)
        {
            // Index 0 is the "all" entry. Each multi-entry category occupies one header row plus
            // one row per entry in the combo, while a single-entry category has only its header
            // row.
            if (sel == 0) return true;
            int num = getNum(type);
            int cSel = 1;
            int cCat = 0;
            // Sizes of each category's block in getNum's table; they sum to 59, the table's
            // length.
            int[] counters = new int[] { 7, 4, 4, 7, 2, 9, 21, 1, 4 };
            for (int j = 0;j<counters.Length;j++)
            {
                if (counters[j] > 1)
                {
                    // cSel counts header rows passed so far, so a header's combo index is cCat +
                    // cSel - 1 before the increment. Example: sniper header at index 9 = cCat 7 +
                    // cSel 2, which accepts codes 7 to 10.
                    if (sel - cSel == cCat && num >= cCat && num <= cCat + counters[j] - 1) return true;
                    cSel++;
                    // An item row's combo index is its table position plus cSel. Example: AWP at
                    // index 10 with cSel 3 gives num 7, and sel must lie within 10..13 for this
                    // block.
                    if (num == sel - cSel && sel >= cCat + cSel && sel <= cCat+cSel+counters[j] - 1) return true;
                }
                else
                {
                    // A single-entry category matches only its own code at its header row; it does
                    // not advance cSel because it has no separate header. Example: arms has cCat
                    // 54 and cSel 8, so it matches at index 62.
                    if (num == cCat && sel - cSel == num) return true;
                }
                    cCat += counters[j];
            }
            return false;

        }

        /// <summary>
        /// Rebuilds skinsList and skinsIDS in parallel, so each row's position in skinsList is also
        /// its position in skinsIDS, holding that pack's index in skins.
        /// </summary>
        private void filterList(int sel)
        {
            skinsIDS.Clear();
            skinsList.Items.Clear();
            for (int i = 0; i < skins.Count; i++)
            {
                if (checkType(skins[i].type, sel))
                {
                    skinsIDS.Add(i);
                    skinsList.Items.Add(skins[i].name);
                }
            }
        }

        private void filterBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            filterList(filterBox.SelectedIndex);
        }
    }
}
