/*
 * Writes the open SolidWorks model to a target path fixed at construction, in one of several
 * formats. Output2D builds a drawing sized from the model's bounds, and OutputGLB saves STEP and
 * converts it, falling back to STL. The two remaining methods save directly, then strip SolidWorks
 * text from the saved file through ReplaceSW. Each method returns an empty string on success and
 * an error text only for the failures it detects, and only Output2D catches exceptions.
 */
using AlnoTo;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System;

namespace Auto3dBuilderServer.core.function
{
    class OutputFile
    {
        private SldWorks swApp;
        private ModelDoc2 swDoc;
        private string targetFileName;
        private int processId;
        private CADBuilderConfig config;
        public OutputFile(SldWorks swApp, ModelDoc2 swDoc, string targetFileName, int processId, CADBuilderConfig config)
        {
            this.swApp = swApp;
            this.swDoc = swDoc;
            this.targetFileName = targetFileName;
            this.processId = processId;
            this.config = config;
        }
        /**
         * 生成2D投影
         */
        public string Output2D(string files, string sld, tools.JsonObject missionData)
        {
            try
            {
                string missionId = missionData["requestId"].Text();
                string drawingPath = config.DrawingPath;
                GetBounding gb = new GetBounding();
                var bounding = gb.getBounding(swDoc, sld, missionData);
                // The sheet is twice the sum of the first and third bounding values, by twice the
                // sum of the second and third, rounded to three places; bounds 0.1, 0.05 and 0.02
                // give 0.24 by 0.14.
                var cbLength = Math.Round((bounding[0] + bounding[2]) * 2, 3);
                var cbWidth = Math.Round((bounding[1] + bounding[2]) * 2, 3);
                /* 生成2D投影视图 */
                swApp.NewDocument(drawingPath, (int)swDwgPaperSizes_e.swDwgPapersUserDefined, cbLength, cbWidth);
                ModelDoc2 drawModelDoc = swApp.ActiveDoc;
                var drawDoc = (DrawingDoc)drawModelDoc;
                drawModelDoc.Extension.SelectByID2("图纸1", "SHEET", 0, 0, 0, false, 0, null, 0);
                drawDoc.SetupSheet5("图纸1", (int)swDwgPaperSizes_e.swDwgPapersUserDefined, 13, 1, 1, false, "*.drt", cbLength, cbWidth, "默认", false);
                drawDoc.Create1stAngleViews(files);
                drawModelDoc.SaveAs3(targetFileName, 0, 0);
                // The drawing is closed by a title built from the request id and the sheet name,
                // so it stays open unless its title has exactly that form.
                swApp.CloseDoc(missionId + " - 图纸1");
                return "";
            }
            catch (Exception)
            {
                // Any failure while measuring, drawing or saving ends here, so callers get only
                // this message and never the exception.
                return "建模异常(errCode:40002)";
            }

        }
        public string OutputGLB(string stepFileName, string stlFileName)
        {
            swApp.SetUserPreferenceIntegerValue(75, 214);

            //创建step文件
            swDoc.SaveAs3(stepFileName, 0, 0);

            //创建GLB文件
            StepToGlb stepToGlb = new StepToGlb();
            stepToGlb.stepToGlb(stepFileName, targetFileName, config);

            //GLB未生成时创建STL文件
            if (!System.IO.File.Exists(targetFileName))
            {
                // The converter reports no error, so a missing GLB file is the only sign of
                // failure; the STL is then written as a fallback, and the method still returns
                // empty.
                swDoc.SaveAs3(stlFileName, 0, 0);
            }
            return "";
        }
        public string OutputSTPSTEP()
        {
            swApp.SetUserPreferenceIntegerValue(75, 214);
            //创建STP文件
            swDoc.SaveAs3(targetFileName, 0, 0);
            //删除STP文件的SW信息
            ReplaceSW replaceSW = new ReplaceSW();
            // False means the saved file was not found at the target path.
            if (!replaceSW.removeSW(targetFileName))
            {
                return "建模异常(errCode:40005)";
            }
            return "";
        }
        public string OutputReplaceSW()
        {
            //创建文件
            swDoc.SaveAs3(targetFileName, 0, 0);
            //删除文件的SW信息
            ReplaceSW replaceSW = new ReplaceSW();
            if (!replaceSW.removeSW(targetFileName))
            {
                return "建模异常(errCode:40006)";
            }
            return "";
        }
    }
}
