// Stand-in for the base library's event-raising extension in the Lantedor namespace; the maker's base libraries are not shipped.
using System;

namespace Lantedor
{
    public static class EventHandlerExtensions
    {
        public static void Raise<T>(this EventHandler<T> handler, object sender, T args)
        {
            handler?.Invoke(sender, args);
        }
    }
}
