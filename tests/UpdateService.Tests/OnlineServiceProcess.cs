using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Xunit;

namespace UpdateService.Tests
{
    /// <summary>
    /// The online service stand-in (stubs/OnlineService) as its start command runs it, from its build
    /// beside this one, on a copy of its sample catalogue in a folder of the test.
    /// </summary>
    internal sealed class OnlineServiceProcess : IDisposable
    {
        /// <summary>The stand-in's build, beside this one: stubs/OnlineService/bin/{configuration}.</summary>
        private static readonly string BuildFolder = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..",
            "stubs", "OnlineService", "bin", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Name));

        private Process _process;

        /// <summary>
        /// The online service at that address, its download centre at the other one (the same unless
        /// given); the stand-in serves every route at both.
        /// </summary>
        public OnlineServiceProcess(string folder, string address, string downloadCentreAddress = null)
        {
            Address = address;
            DownloadCentreAddress = downloadCentreAddress ?? address;
            Catalogue = Path.Combine(folder, "catalogue");
            Directory.CreateDirectory(Catalogue);
            foreach (var file in Directory.GetFiles(Path.Combine(BuildFolder, "catalogue")))
            {
                File.Copy(file, Path.Combine(Catalogue, Path.GetFileName(file)));
            }
        }

        public string Address { get; }

        public string DownloadCentreAddress { get; }

        /// <summary>The catalogue folder that it serves, a copy of the sample.</summary>
        public string Catalogue { get; }

        public async Task StartAsync()
        {
            var exe = Path.Combine(BuildFolder, "OnlineService.exe");
            _process = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" \"{Catalogue}\" {Address} {DownloadCentreAddress}") { UseShellExecute = false, RedirectStandardInput = true });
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

                    Assert.False(_process.HasExited, "The online service ended.");
                    await Task.Delay(500);
                }
            }

            throw new TimeoutException("The online service did not answer.");
        }

        /// <summary>The end of its standard input stops the online service.</summary>
        public void Stop()
        {
            if (_process == null)
            {
                return;
            }

            _process.StandardInput.Close();
            if (!_process.WaitForExit(30000))
            {
                _process.Kill();
            }

            _process = null;
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
