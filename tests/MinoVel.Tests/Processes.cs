/*
 * Starts helper programs under `dotnet` and lets tests talk to them through their console.
 * `Program` finds the built DLL under `stubs/<project>/bin/<configuration>/net10.0` and starts it
 * with stdin and stdout redirected. Each printed line goes both into a log for `Output` and into a
 * blocking queue that `ReadUntil` drains up to a marker. `NewsServer` waits for its start line,
 * and `Phone` writes each touch to stdin and reads the screen up to the `ready>` prompt.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace MinoVel.Tests
{
    /// <summary>
    /// Runs a program built beside the tests (the news server or the phone stand-in) and reads
    /// what it prints.
    /// </summary>
    public class Program : IDisposable
    {
        /// <summary>
        /// Found once per test process by walking up from the test binaries to the first folder
        /// that holds `stubs`.
        /// </summary>
        static readonly string Root = FindRoot();
        /// <summary>
        /// The build configuration is taken from the folder above the test binaries: for
        /// .../bin/Debug/net10.0/ the trailing separator is trimmed and the parent's name, Debug,
        /// is used.
        /// </summary>
        static readonly string Configuration = new DirectoryInfo(AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar)).Parent.Name;

        protected readonly Process _process;
        /// <summary>
        /// Lines are consumed once from `_lines` by `ReadUntil`, while `_all` keeps every line for
        /// `Output`.
        /// </summary>
        readonly BlockingCollection<string> _lines = new BlockingCollection<string>();
        readonly StringBuilder _all = new StringBuilder();

        public Program(string project, string dll, string arguments = "", string home = null, string server = null)
        {
            var start = new ProcessStartInfo("dotnet", $"{Path.Combine(Root, "stubs", project, "bin", Configuration, "net10.0", dll)} {arguments}")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            // HOME and `MINOVEL_SERVER` are set only when given, so otherwise the child inherits
            // the test process environment.
            if (home != null) { start.Environment["HOME"] = home; }
            if (server != null) { start.Environment["MINOVEL_SERVER"] = server; }
            _process = Process.Start(start);
            _process.OutputDataReceived += (s, e) =>
            {
                // Null data marks the end of the output stream. Completing the queue makes a
                // waiting `TryTake` return false at once, so `ReadUntil` throws instead of waiting
                // out its timeout.
                if (e.Data == null) { _lines.CompleteAdding(); return; }
                // The handler runs on a reader thread while tests read `Output`, so both sides
                // lock `_all`.
                lock (_all) { _all.AppendLine(e.Data); }
                _lines.Add(e.Data);
            };
            _process.BeginOutputReadLine();
        }

        static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) { dir = dir.Parent; }
            return dir.FullName;
        }

        public string Output { get { lock (_all) { return _all.ToString(); } } }

        /// <summary>
        /// What it printed up to the first line that starts with marker.
        /// </summary>
        public string ReadUntil(string marker)
        {
            var text = new StringBuilder();
            // Each line may take up to 60 seconds. The marker line itself is consumed and left out
            // of the returned text, so the next read starts after it.
            while (_lines.TryTake(out var line, TimeSpan.FromSeconds(60)))
            {
                if (line.StartsWith(marker)) { return text.ToString(); }
                text.AppendLine(line);
            }
            throw new TimeoutException($"no '{marker}' after:{Environment.NewLine}{text}");
        }

        public void Dispose()
        {
            // Kill(true) also ends any child processes; `WaitForExit` then waits for the exit
            // either way.
            if (!_process.HasExited) { _process.Kill(true); }
            _process.WaitForExit();
        }
    }

    public class NewsServer : Program
    {
        public NewsServer(int port) : base("NewsServer", "NewsServer.dll", $"http://127.0.0.1:{port}/")
        {
            Url = $"http://127.0.0.1:{port}";
            // The constructor blocks until the server has printed its start line, so the URL is
            // usable once construction returns.
            ReadUntil("news server on");
        }

        public string Url { get; }

        /// <summary>
        /// Port 0 lets the OS pick an unused loopback port. The listener is stopped so nothing
        /// listens there, and `DeadServer` relies on that.
        /// </summary>
        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>
    /// The app on the phone stand-in: each touch is typed as a line, and the screen it prints
    /// after the touch comes back.
    /// </summary>
    public class Phone : Program
    {
        /// <summary>
        /// Without a given home, each phone gets a fresh temporary home directory.
        /// </summary>
        public Phone(string server, string home = null) : base("Android", "MinoVelDroid.dll", "", home ?? NewHome(), server)
        {
            // The first screen is whatever the app prints before its first prompt.
            Screen = ReadUntil("ready>");
        }

        public string Screen { get; private set; }

        public static string NewHome() => Directory.CreateTempSubdirectory("minovel").FullName;

        public string Touch(string line)
        {
            _process.StandardInput.WriteLine(line);
            Screen = ReadUntil("ready>");
            return Screen;
        }

        /// <summary>
        /// Shows the screen again until it holds text, as a person waits for a load.
        /// </summary>
        public string WaitFor(string text)
        {
            // At most 20 show touches; the last screen is returned whether or not the text
            // appeared.
            for (var i = 0; i < 20 && !Screen.Contains(text); i++) { Touch("show"); }
            return Screen;
        }

        /// <summary>
        /// Rows are the screen lines that start with "row " once trimmed.
        /// </summary>
        public string[] Rows => Screen.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("row ")).ToArray();
    }
}
