using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xunit;

namespace MinoVel.Tests
{
    /// <summary>
    /// The shared code as the app joins it, in this process: Forms set up by the phone stand-in,
    /// the App created with its resources and AppGlobals, and the news server stand-in.
    /// </summary>
    public class SharedFixture : IDisposable
    {
        public SharedFixture()
        {
            Environment.SetEnvironmentVariable("HOME", Phone.NewHome());
            Environment.SetEnvironmentVariable("MINOVEL_SERVER", Server.Url);
            Forms.Init(Android.App.Application.Context, null);
            Application.Current = new App();
        }

        public NewsServer Server { get; } = new NewsServer(NewsServer.FreePort());

        public static string NewDbPath() => Path.Combine(Phone.NewHome(), "test.db3");

        /// <summary>
        /// A server of the test's own that gives each request in turn the next status and body.
        /// </summary>
        public static (string Url, Task Done) Serve(params (int Status, string Body)[] answers)
        {
            var port = NewsServer.FreePort();
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            var done = Task.Run(() =>
            {
                foreach (var (status, body) in answers)
                {
                    var context = listener.GetContext();
                    var bytes = Encoding.UTF8.GetBytes(body);
                    context.Response.StatusCode = status;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                listener.Stop();
            });
            return ($"http://127.0.0.1:{port}/", done);
        }

        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("shared")]
    public class SharedCollection : ICollectionFixture<SharedFixture>
    {
    }
}
