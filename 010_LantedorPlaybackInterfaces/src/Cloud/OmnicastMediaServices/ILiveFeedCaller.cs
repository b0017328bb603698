/*
 * Cloud service contract that resolves a feed Uri into another Uri and opens a disposable scope
 * for feed calling.
 */
using System;
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces.Cloud.OmnicastMediaServices
{
    public interface ILiveFeedCaller : ICloudService
    {
        IDisposable StartFeedCallingScope();
        Task<Uri> CallFeed(Uri feedId);
    }
}
