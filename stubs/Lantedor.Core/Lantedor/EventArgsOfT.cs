// Stand-in for the base library's Lantedor.EventArgs<T> (event args carrying one value); the maker's base libraries are not shipped.
namespace Lantedor
{
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T data)
        {
            Data = data;
        }

        public T Data { get; }
    }
}
