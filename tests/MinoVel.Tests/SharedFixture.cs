using System;
using System.IO;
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

        public void Dispose() => Server.Dispose();
    }

    [CollectionDefinition("shared")]
    public class SharedCollection : ICollectionFixture<SharedFixture>
    {
    }
}
