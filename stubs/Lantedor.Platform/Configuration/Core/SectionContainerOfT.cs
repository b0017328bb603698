// Stand-in for the host's Lantedor.Configuration.Core.SectionContainer<T>; the host is not shipped.
namespace Lantedor.Configuration.Core
{
    public class SectionContainer<T> where T : class
    {
        public SectionContainer(T section)
        {
            Section = section;
        }

        public T Section { get; }
    }
}
