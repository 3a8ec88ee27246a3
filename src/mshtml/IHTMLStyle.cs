/*
 * COM interop view of the HTML style object that exposes only the overflow property, which
 * webBrowserSplash_LoadCompleted sets through IHTMLDocument2.body.style.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// interface is from mshtml.dll
    /// </summary>
    [ComImport]
    [Guid("3050F25E-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IHTMLStyle
    {
        /// <summary>
        /// The call goes through IDispatch by this DispId rather than by name, so the id must match
        /// the COM member.
        /// </summary>
        [DispId(-2147413102)]
        string overflow { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][DispId(-2147413102)][param: In][param: MarshalAs(UnmanagedType.BStr)] set; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)][return: MarshalAs(UnmanagedType.BStr)][DispId(-2147413102)] get; }
    }
}
