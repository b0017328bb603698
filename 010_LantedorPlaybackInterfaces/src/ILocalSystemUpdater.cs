/*
 * Contract with a single asynchronous Update method for the local system.
 */
using System.Threading.Tasks;

namespace Lantedor.Playback.Interfaces
{
    public interface ILocalSystemUpdater
    {
        Task Update();
    }
}
