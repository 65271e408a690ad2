// Stand-in for the add-on server, which is outside this project: serves the pack list
// (apps/getAddons.php), the published build (CSSOSkinPacks/CSSSC.exe) and the store's files.
// Usage: AddonServer.exe <prefix> <store folder> <published exe>
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace AddonServer
{
    public class AddonServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string prefix, store, published;

        public AddonServer(string prefix, string store, string published)
        {
            this.prefix = prefix;
            this.store = store;
            this.published = published;
            listener.Prefixes.Add(prefix);
        }

        public static void Main(string[] args)
        {
            var server = new AddonServer(args[0], args[1], args[2]);
            server.Start();
            Console.WriteLine("AddonServer on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            listener.Start();
            listener.BeginGetContext(OnContext, null);
        }

        public void Stop()
        {
            listener.Close();
        }

        private void OnContext(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(OnContext, null);
            }
            catch (Exception)
            {
                return;
            }
            var response = context.Response;
            string path = context.Request.Url.AbsolutePath.TrimStart('/');
            byte[] body = null;
            if (path == "apps/getAddons.php")
            {
                JArray addons = JArray.Parse(File.ReadAllText(Path.Combine(store, "addons.json")));
                foreach (JToken addon in addons)
                {
                    addon["link"] = new Uri(new Uri(prefix), (string)addon["link"]).ToString();
                    addon["image"] = new Uri(new Uri(prefix), (string)addon["image"]).ToString();
                }
                body = Encoding.UTF8.GetBytes(addons.ToString());
                response.ContentType = "application/json; charset=utf-8";
            }
            else
            {
                string file = path == "CSSOSkinPacks/CSSSC.exe" ? published : Path.Combine(store, path);
                if (File.Exists(file)) body = File.ReadAllBytes(file);
            }
            if (body == null)
            {
                response.StatusCode = 404;
                body = new byte[0];
            }
            response.ContentLength64 = body.Length;
            if (context.Request.HttpMethod != "HEAD") response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
