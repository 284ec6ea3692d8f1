using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;

namespace Auto3dBuilderServer.core.function
{
    class OpenSwFile
    {
        public ModelDoc2 openSwFile(SldWorks swApp, string filePath)
        {
            int openErrors = 0;
            int openWarnings = 0;
            //打开模型
            ModelDoc2 swModel = swApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocPART, (int)swOpenDocOptions_e.swOpenDocOptions_Silent, null, ref openErrors, ref openWarnings);
            if (swModel == null)
            {
                // On failure retries as an assembly with no options; the error codes from the first
                // attempt are overwritten.
                return swApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocASSEMBLY, 0, null, ref openErrors, ref openWarnings);
            }
            else
            {
                return swModel;
            }
        }
    }
}
