// Stand-in for the CAD program (see SldWorks.cs): this interface is the API's own declaration, moved here from 001.
namespace SolidWorks.Interop.sldworks
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// COM interop view of a model dimension; each member is bound by its dispatch id, so the ids
    /// must match the SolidWorks type library.
    /// </summary>
    [ComImport, Guid("83A33D3A-27C5-11CE-BFD4-00400513BB57")]
    public interface IDimension
    {
        /// <summary>
        /// Value in system units, marshalled as an 8-byte double.
        /// </summary>
        [DispId(2)]
        double SystemValue { [DispId(2), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.R8)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [DispId(2)] [param: In, MarshalAs(UnmanagedType.R8)] set; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x21)]
        int GetType();
    }
}
