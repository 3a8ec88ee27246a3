using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// Interfaces is from mshtml.dll and uses it to refer to HTMLElements
    /// </summary>
    [ComImport]
    [Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLElement
    {
        /// <summary>
        /// Returns the element's inline style object, which the main window uses to set overflow on
        /// the body.
        /// </summary>
        [DispId(-2147418038)]
        IHTMLStyle style { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.Interface)][DispId(-2147418038)] get; }
    }
}
