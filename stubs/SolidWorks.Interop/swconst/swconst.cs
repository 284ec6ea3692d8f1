// Stand-in for the CAD program's constants (SolidWorks.Interop.swconst): only the members the project names.
// Values follow the project's own calls, e.g. OpenSwFile opens parts with type 1, options 1 and assemblies with
// type 2, and Output2D asks NewDocument for paper size 12 before setting the sheet up as user-defined.
namespace SolidWorks.Interop.swconst
{
    public enum swDocumentTypes_e
    {
        swDocPART = 1,
        swDocASSEMBLY = 2
    }

    public enum swOpenDocOptions_e
    {
        swOpenDocOptions_Silent = 1
    }

    public enum swDwgPaperSizes_e
    {
        swDwgPapersUserDefined = 12
    }
}
