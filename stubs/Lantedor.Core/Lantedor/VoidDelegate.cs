// Stand-in for the base library's Lantedor.VoidDelegate callbacks; the maker's base libraries are not shipped.
namespace Lantedor
{
    public delegate void VoidDelegate<in T>(T arg);

    public delegate void VoidDelegate<in T1, in T2>(T1 arg1, T2 arg2);
}
