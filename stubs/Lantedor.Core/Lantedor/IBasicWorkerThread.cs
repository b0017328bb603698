// Stand-in for the base library's Lantedor.IBasicWorkerThread (a thread that runs queued work in order); the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public interface IBasicWorkerThread
    {
        /// <summary>Queues the work and returns at once.</summary>
        void Push(Action work);

        /// <summary>Queues the work and returns when it has run.</summary>
        void PushAndBlock(Action work);
    }
}
