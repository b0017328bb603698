// Stand-in for the base library's Win32 constants of Lantedor.Interop.PInvoke; the maker's base libraries are not shipped.
using System;

namespace Lantedor.Interop.PInvoke
{
    public enum InputType : uint
    {
        MOUSE = 0,
        KEYBOARD = 1,
        HARDWARE = 2
    }

    public enum Msg
    {
        SIZE = 0x0005,
        WM_MOUSEACTIVATE = 0x0021,
        GETMINMAXINFO = 0x0024,
        ENTERSIZEMOVE = 0x0231,
        EXITSIZEMOVE = 0x0232
    }

    public enum MonitorFromWindow : uint
    {
        DEFAULTTONULL = 0,
        DEFAULTTOPRIMARY = 1,
        DEFAULTTONEAREST = 2
    }

    public enum WindowLongParam
    {
        GWL_HWNDPARENT = -8
    }

    public enum WindowLongIndex
    {
        EXSTYLE = -20
    }

    [Flags]
    public enum WindowExStyles
    {
        WS_EX_NOACTIVATE = 0x08000000
    }

    public enum SelectCombineModes
    {
        RGN_XOR = 3
    }

    public enum MouseActivateFlags
    {
        MA_NOACTIVATE = 3
    }
}
