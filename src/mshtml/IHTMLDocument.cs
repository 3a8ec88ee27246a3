using System.Runtime.InteropServices;

namespace mshtml
{
    /// <summary>
    /// Interface is from mshtml.dll, the base of IHTMLDocument2. No member of it is called.
    /// </summary>
    [ComImport]
    [Guid("626FC520-A41E-11CF-A731-00A0C9082637")]
    [TypeIdentifier]
    public interface IHTMLDocument
    {
    }
}
