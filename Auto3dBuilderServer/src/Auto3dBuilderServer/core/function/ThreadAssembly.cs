/*
 * Drives the parameters of one sub-part of an open model. It derives the sub-part's path and
 * configuration name, opens or activates that part and shows the configuration. It then passes the
 * mission's params to SwParamsDriver and closes the part. The path depends on the process id, the
 * file name and the mission's interfaceName, and the opening strategy depends on the configured
 * SolidWorks edition. Failures while showing the configuration or closing are swallowed.
 */
using Auto3dBuilderServer.tools;
using AlnoTo;
using AlnoTo.core;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;
using System.IO;
using System.Threading;

namespace Auto3dBuilderServer.core.function
{
    class ThreadAssembly
    {
        private ModelDoc2 modelDoc;
        private SldWorks swApp;
        private string files;
        private string missionType;
        private int processId;
        private JsonObject missionData;
        private string fileName;
        private double modelingType;
        private CADBuilderConfig config;

        public ThreadAssembly(ModelDoc2 modelDoc, SldWorks swApp, string files, string missionType, double modelingType, int processId, JsonObject missionData, string fileName, CADBuilderConfig config)
        {
            this.modelDoc = modelDoc;
            this.swApp = swApp;
            this.files = files;
            this.missionType = missionType;
            this.modelingType = modelingType;
            this.processId = processId;
            this.missionData = missionData;
            this.fileName = fileName;
            this.config = config;
        }
        public void threadAssembly()
        {
            string interfaceName = missionData["interfaceName"].Text();
            // For preSubModelPath C:\t\, process 7, file name A and interface B the path is
            // C:\t\swx7\VC~~\A\B^A.sldprt.
            string subFiles = config.preSubModelPath + "swx" + processId + "\\VC~~\\" + fileName + "\\" + interfaceName + "^" + fileName + ".sldprt";
            // The main document is activated first; the document returned here is replaced in both
            // branches below.
            ModelDoc2 subModelDoc = swApp.ActivateDoc(files);
            // The configuration name is looked up with a fresh default CADBuilderConfig, not the
            // injected one.
            ExtractEquation extractEquation = new ExtractEquation(swApp, new CADBuilderConfig(), processId, modelDoc);
            string vcConfName = extractEquation.subConfigName(interfaceName);
            if (config.SWedition == "2020")
            {
                // On edition 2020 an already loaded part is reused through activation and read
                // from disk only when activation returns null; other editions always open it.
                swApp.ActivateDoc(subFiles);
                subModelDoc = swApp.ActivateDoc(subFiles);
                if (subModelDoc == null)
                {
                    subModelDoc = openSwFile(subFiles);
                }
            }
            else
            {

                subModelDoc = openSwFile(subFiles);
            }
            Thread.Sleep(1000);
            try
            {
                subModelDoc.ShowConfiguration2(vcConfName);
            }
            catch (Exception)
            {
            }
            JsonObject inputParams = missionData["params"];
            SwParamsDriver paramsDriver = new SwParamsDriver(missionType, modelingType, subModelDoc, swApp, config);
            paramsDriver.start(inputParams, out string materialStr, out Json[] BBoxCalculationParam, processId, vcConfName, files);
            if (config.SWedition == "2020")
            {
                swApp.CloseDoc(subFiles);
            }
            try
            {
                FileInfo subFile = new FileInfo(subFiles);
                // Closing by bare file name runs on every edition, after the full-path close on
                // 2020, and any exception is ignored.
                swApp.CloseDoc(subFile.Name);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 打开SW文件
        /// </summary>
        private ModelDoc2 openSwFile(string filePath)
        {
            //打开文件
            int openErrors = 0;
            int openWarnings = 0;
            // The file is tried as a part, then as an assembly; null comes back when both fail,
            // and the error and warning codes are never read.
            ModelDoc2 swModel = swApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocPART, 0, null, ref openErrors, ref openWarnings);
            if (swModel == null)
            {
                swModel = swApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocASSEMBLY, 0, null, ref openErrors, ref openWarnings);
            }
            return swModel;
        }
    }
}
