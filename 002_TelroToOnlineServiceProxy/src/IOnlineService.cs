/*
 * Disposable online service contract that reports a remote file's size from its URL.
 */
using System;

namespace TelroTo.OnlineServiceProxy
{
    public interface IOnlineService : IDisposable
    {
        long GetFileSizeFromUrl(string fileUrl);
    }
}
