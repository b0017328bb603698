/*
 * Slows down login responses for a remote IP address that keeps failing to log in. A dictionary,
 * locked on every access, counts failures per address. Each failure or success passes that count
 * to DelayResponse, and a success also removes the entry so the next failure starts from zero
 * again.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Diagnostics.Logging;
using Microsoft.Owin;

namespace TelroTo.WebApi.Helpers
{
    public class DOSHelper
    {
        private const int MaxDelay = 15000;
        private readonly ILogger _logger;
        /// <summary>
        /// The key is the remote IP and the value counts failures after the first one, so the first
        /// failure stores 0.
        /// </summary>
        private readonly Dictionary<string, int> _clients = new Dictionary<string, int>();

        public DOSHelper()
        {
            _logger = GlobalLogManager.CreateInstanceLogger(this) ?? GlobalLogManager.NullLogger;
        }

        public async Task HandleFailedLogin(IOwinRequest request)
        {
            var ip = request.RemoteIpAddress;
            var delay = 0;
            lock (_clients)
            {
                if (_clients.ContainsKey(ip))
                {
                    delay = _clients[ip] + 1;
                    _clients[ip] = delay;
                }
                else
                {
                    _clients.Add(ip, delay);
                }
            }

            await DelayResponse(ip, delay);
        }

        public async Task HandleSuccessfulLogin(IOwinRequest request)
        {
            var ip = request.RemoteIpAddress;
            var delay = 0;
            lock (_clients)
            {
                // For an unknown IP, TryGetValue leaves delay at 0, so the success is not slowed;
                // a success after several failures still waits once, based on the old count.
                _clients.TryGetValue(ip, out delay);
                _clients.Remove(ip);
            }

            await DelayResponse(ip, delay);
        }

        private async Task DelayResponse(string clientIp, int delay)
        {
            // Counts 0 and 1 add no wait. A count of 3 gives (3 - 1) * 1000 = 2000 ms, and any
            // count of 17 or more is capped at 15000 ms.
            if (delay > 1)
            {
                delay = (delay - 1) * 1000;
                if (delay > MaxDelay)
                {
                    delay = MaxDelay;
                }

                _logger.TraceDebug($"Slowed down 401 for {clientIp} ({delay} ms)");
                await Task.Delay(delay);
            }
        }
    }
}
