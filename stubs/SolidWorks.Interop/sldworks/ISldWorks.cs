// Stand-in for the CAD program (see SldWorks.cs): this interface is the API's own declaration, moved here from 001.
namespace SolidWorks.Interop.sldworks
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Declares only a handful of the members of the SolidWorks ISldWorks interface; the real
    /// interface exposes many more, so any call to other members will not compile against this
    /// stub.
    /// </summary>
    [ComImport, Guid("83A33D22-27C5-11CE-BFD4-00400513BB57")]
    public interface ISldWorks
    {
        [DispId(1)]
        object ActiveDoc { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.IDispatch)] [DispId(1)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)] [return: MarshalAs(UnmanagedType.IDispatch)]
        object ActivateDoc([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(7)]
        void CloseDoc([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void ExitApp();

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x6f)] [return: MarshalAs(UnmanagedType.IDispatch)]
        object NewDocument([In, MarshalAs(UnmanagedType.BStr)] string TemplateName, [In] int PaperSize, [In] double Width, [In] double Height);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xa6)]
        int GetProcessID();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0xd9)] [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetImportFileData([In, MarshalAs(UnmanagedType.BStr)] string FileName);
        [DispId(0xe5), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool CloseAllDocuments([In] bool IncludeUnsaved);
        [DispId(0xa7), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ModelDoc2 OpenDoc6([In, MarshalAs(UnmanagedType.BStr)] string FileName, [In] int Type, [In] int Options, [In, MarshalAs(UnmanagedType.BStr)] string Configuration, [In, Out] ref int Errors, [In, Out] ref int Warnings);
        [DispId(0x33), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SetUserPreferenceIntegerValue([In] int UserPreferenceValue, [In] int Value);
    }
}
