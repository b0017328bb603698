// Stand-in for the base library's Lantedor.Threading.Tasks.AsyncThreadPool; the maker's base libraries are not shipped.
using System;
using System.Threading.Tasks;

namespace Lantedor.Threading.Tasks
{
    public class AsyncThreadPool
    {
        public AsyncThreadPool(string name, int maximumThreads)
        {
            Name = name;
        }

        public string Name { get; }

        public Task RunAsync(Func<Task> work) => Task.Run(work);
    }
}
