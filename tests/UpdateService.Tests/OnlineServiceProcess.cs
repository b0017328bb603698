using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// The online service and download centre stand-in (stubs/OnlineService) from its own build,
    /// on a free 127.0.0.1 port, with a copy of its sample catalogue in a folder of the test.
    /// </summary>
    internal sealed class OnlineServiceProcess : IDisposable
    {
        /// <summary>The stand-in's build, beside this one: stubs/OnlineService/bin/{configuration}.</summary>
        private static readonly string OnlineServiceFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..",
            "stubs", "OnlineService", "bin", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Name));

        private Process _onlineService;

        public OnlineServiceProcess(string folder)
        {
            Catalogue = Path.Combine(folder, "catalogue");
            Directory.CreateDirectory(Catalogue);
            foreach (var file in Directory.GetFiles(Path.Combine(OnlineServiceFolder, "catalogue")))
            {
                File.Copy(file, Path.Combine(Catalogue, Path.GetFileName(file)));
            }
        }

        /// <summary>The folder of the catalogue, which the test may change before the start.</summary>
        public string Catalogue { get; }

        /// <summary>Both the online service's and the download centre's.</summary>
        public string Address { get; } = $"http://127.0.0.1:{UpdateServiceTests.FreePort()}/";

        public async Task StartAsync()
        {
            var exe = Path.Combine(OnlineServiceFolder, "OnlineService.exe");
            _onlineService = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{Catalogue}\" {Address} {Address}") { UseShellExecute = false, RedirectStandardInput = true });
            using (var client = new HttpClient())
            {
                for (var attempt = 0; attempt < 120; attempt++)
                {
                    try
                    {
                        if ((await client.GetAsync(Address + "api/version")).IsSuccessStatusCode)
                        {
                            return;
                        }
                    }
                    catch (HttpRequestException)
                    {
                    }

                    Assert.False(_onlineService.HasExited, "The online service ended.");
                    await Task.Delay(500);
                }
            }

            throw new TimeoutException("The online service did not answer.");
        }

        /// <summary>The end of its standard input stops the online service.</summary>
        public void Stop()
        {
            if (_onlineService == null)
            {
                return;
            }

            _onlineService.StandardInput.Close();
            if (!_onlineService.WaitForExit(30000))
            {
                _onlineService.Kill();
            }

            _onlineService = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
