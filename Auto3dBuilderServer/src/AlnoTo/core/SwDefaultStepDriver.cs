/*
 * Applies a list of drive steps from a JSON input to an open SolidWorks part or assembly: equation
 * values, dimensions, circular pattern counts, suppression of features and folders, and sub-model
 * parts. driver is the entry point. It sends each step, by its driveType, to a method for that
 * kind. In a "check" mission that method only confirms the target exists; otherwise it also writes
 * the new value. Failures are gathered by log into driveResultMsg, which becomes driver's msg, and
 * each step's outcome goes into its own check item. Assembly sub-models are driven one step at a
 * time through SwParamsDriver or, in rebuild missions, as concurrent ThreadAssembly tasks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Auto3dBuilderServer.tools;
using AlnoTo.Extend;
using AlnoTo.Enumable;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using Auto3dBuilderServer.core.function;
using System.Threading;
using System.Threading.Tasks;
using System.IO.Compression;

namespace AlnoTo.core
{
    /// <summary>
    /// One instance is tied to one document. Only log changes driveResultMsg and warningNum, so
    /// they keep growing across every driver call made on the same instance.
    /// </summary>
    public class SwDefaultStepDriver
    {
        private ModelDoc2 modelDoc;
        private SldWorks swApp;
        /// <summary>
        /// Divisor applied to linear dimension values before they are written as SystemValue; for
        /// example, 25 becomes 0.025.
        /// </summary>
        private int dimUnit = 1000;
        private string driveResultMsg = "";
        private int warningNum;
        private int stepIndex;
        private string missionType = "";
        private double modelingType;
        private string fileNameWithExt = "";
        /// <summary>
        /// The constructor overwrites this with the upper-cased extension, such as "SLDPRT" or
        /// "SLDASM". That is the form every comparison in the class expects.
        /// </summary>
        private string fileType = "sldprt";
        private string fileName = "";
        private int processId;
        private CADBuilderConfig config;
        private int threadNum;

        public SwDefaultStepDriver(
            string missionType,
            double modelingType,
            SldWorks swApp,
            ModelDoc2 mDoc,
            int stepIndex,
            int processId,
            CADBuilderConfig config
        )
        {
            this.modelDoc = mDoc;
            this.stepIndex = stepIndex;
            this.missionType = missionType;
            this.modelingType = modelingType;
            FileInfo fi = new FileInfo(mDoc.GetPathName());
            this.fileNameWithExt = fi.Name;
            // The name is what comes before the last dot, so a name holding dots of its own stays whole.
            this.fileName = Path.GetFileNameWithoutExtension(fileNameWithExt);
            // The dot is dropped and the rest upper-cased, so Frame.sldprt gives "SLDPRT".
            this.fileType = fi.Extension.TrimStart('.').ToUpper();
            this.processId = processId;
            this.swApp = swApp;
            this.config = config;
        }

        /// <summary>
        /// Returns true whatever the steps do. Per-step outcomes go into checkItems in step order,
        /// and the gathered failure text goes into msg. files is passed to ActivateDoc and on to
        /// the sub-model drivers. configName is shown after equations are deleted.
        /// </summary>
        public bool driver(JsonObject inputParam, out string msg, out Json[] checkItems, String files, String configName)
        {
            JsonObject steps = inputParam["step"];
            // Sized to every step. When the assembly branch below returns early, no entry is ever
            // filled, so all of them stay null.
            checkItems = new Json[steps.Length];
            //添加方程式
            if (missionType == "rebuildPlug" && fileType == "SLDPRT" && modelingType == 1)
            {
                // For a part in a rebuildPlug mission with modeling type 1, equations are deleted
                // through ExtractEquation and configName is shown before any step runs.
                ExtractEquation eqs = new ExtractEquation(swApp, default(CADBuilderConfig), 0, modelDoc);
                eqs.deletSldprtEquation(modelDoc);
                modelDoc.ShowConfiguration2(configName);
            }
            if (missionType == "rebuild" || missionType == "rebuildPlug")
            {
                // An assembly with modeling type 1 in a rebuild mission skips the step loop. Only
                // its subModel steps run, as parallel tasks, and no check items are produced.
                if (fileType == "SLDASM" && modelingType == 1)
                {
                    SubModelDriveType2(steps, files);
                    msg = driveResultMsg;
                    return true;
                }
            }
            for (int i = 0; i < steps.Length; i++)
            {

                // Each step starts with nothing selected, so a selection left by an earlier step
                // cannot be suppressed by mistake.
                modelDoc.ClearSelection2(true);
                bool isSuccess = false;
                String driveType = steps[i]["driveType"].Text();
                String errorMsg = "";
                Json[] subResults = new Json[0];
                // These kinds are refused for assemblies before dispatch. They are reported only
                // in the check item and never pass through log, so driveResultMsg does not mention
                // them.
                string[] wrongKind = { "var", "visiable", "groupVisiable", "arrayC", "material" };
                if (fileType == "SLDASM" && wrongKind.Contains(driveType))
                {
                    isSuccess = false;
                    errorMsg = driveType + "属性不可用";
                }
                else
                {
                    try
                    {
                        // config, keyConfig, material and tempVar succeed without touching the
                        // model. An unknown type logs a message and leaves isSuccess false.
                        switch (driveType)
                        {
                            //驱动方程式
                            case "var":
                                isSuccess = VarDriveType(steps[i], i, out errorMsg);
                                break;
                            //驱动尺寸
                            case "dim":
                                isSuccess = DimDriveType(steps[i], i, out errorMsg);
                                break;
                            case "config":
                                isSuccess = ConfigDriveType(steps[i], i, out errorMsg);
                                break;
                            case "keyConfig":
                                isSuccess = ConfigDriveType(steps[i], i, out errorMsg);
                                break;
                            //环形阵列
                            case "arrayC":
                                isSuccess = ArrayCDriveType(steps[i], i, out errorMsg);
                                break;
                            //特征
                            case "visiable":
                                isSuccess = VisiableDriveType(steps[i], i, out errorMsg);
                                break;
                            //组
                            case "groupVisiable":
                                isSuccess = GroupVisiableDriveType(steps[i], i, out errorMsg);
                                break;
                            //material
                            case "material":
                                isSuccess = MaterialDriveType(steps[i], i, out errorMsg);
                                break;
                            case "subModel":
                                isSuccess = SubModelDriveType(steps[i], i, out errorMsg, out subResults, files);
                                break;
                            case "keyVar":
                                isSuccess = keyVarDriveType(steps[i], i, out errorMsg);
                                break;
                            case "tempVar":
                                isSuccess = true;
                                break;
                            default:
                                log(string.Format("{0}.{1}.", stepIndex, i + 1), steps[i]["interfaceName"].Text(), "未知类型(" + steps[i]["driveType"].Text() + ").");
                                errorMsg = "未知错误";
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception inside any handler fails only this step. It is written to
                        // the log file with its stack trace but is not added to driveResultMsg.
                        isSuccess = false;
                        LogHelper.WriteLog(this.GetType().Name, string.Format("属性未知错误:{0}.{1}.*****{2}*****类型错误({3}).", stepIndex, i + 1, steps[i]["interfaceName"].Text(), steps[i]["driveType"].Text()), ex, LogType.Error);
                        errorMsg = "属性未知错误";
                    }
                }


                // Each check item holds the step's model_interface_id, the success flag and the
                // message. Nested subModel results are added only when the sub-driver returned
                // some.
                String driveStepId = steps[i]["model_interface_id"].Text();
                checkItems[i] = new Json();
                checkItems[i].addProperty("id", driveStepId);
                checkItems[i].addProperty("status", isSuccess);
                checkItems[i].addProperty("msg", errorMsg);
                if (subResults.Length != 0)
                {
                    checkItems[i].addProperty("subModel", subResults);
                }
            }
            // msg holds every failure recorded by log on this instance, including those from
            // earlier calls.
            msg = driveResultMsg;
            return true;
        }

        /// <summary>
        /// Looks up the equation by name, which also matches a stored name with a trailing
        /// underscore (see GetEquationIndexByName). It stops after that lookup in "check" missions
        /// and otherwise writes the value. If reading the value throws, the error is caught here
        /// and reported as a bad parameter value.
        /// </summary>
        private bool VarDriveType(JsonObject step, int i, out string msg)
        {
            msg = "";
            String interfaceName = step["interfaceName"].Text();
            String alias = step["name"].Text();
            string name;
            if (GetEquationIndexByName(interfaceName, out name) == -1)
            {
                msg = "变量不存在";
                log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                return false;
            }
            if (missionType == "check") { return true; }
            try
            {
                double newValue = step["value"].Number();
                return SetEquationValue(interfaceName, newValue);
            }
            catch (Exception)
            {
                msg = alias + "参数值异常";
                return false;
            }
        }
        /// <summary>
        /// Works like VarDriveType, except that an exception while reading the value is not caught
        /// here. It reaches driver's catch and is reported as 属性未知错误.
        /// </summary>
        private bool keyVarDriveType(JsonObject step, int i, out string msg)
        {
            msg = "";
            String interfaceName = step["interfaceName"].Text();
            String alias = step["name"].Text();
            string name;
            if (GetEquationIndexByName(interfaceName, out name) == -1)
            {
                msg = "变量不存在";
                log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                return false;
            }
            if (missionType == "check") { return true; }
            double newValue = step["value"].Number();
            return SetEquationValue(interfaceName, newValue);
        }



        private bool DimDriveType(JsonObject step, int i, out string msg)
        {
            msg = "";
            String interfaceName = step["interfaceName"].Text();
            // Names that contain this marker are reported as success without any lookup.
            if (interfaceName.Contains("装饰螺纹线")) return true;
            String alias = step["name"].Text();
            // A part uses the name as given. An assembly addresses the dimension inside the part
            // named after this file, so D1@Sketch1 in Frame becomes D1@Sketch1^Frame.Part.
            string name = fileType == "SLDPRT" ? interfaceName : interfaceName + "^" + fileName + ".Part";
            Dimension dim = (Dimension)modelDoc.Parameter(name);

            if (dim == null)
            {
                msg = "尺寸不存在";
                log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                return false;
            }
            if (missionType == "check") { return true; }
            //角度
            int dimensionType = dim.GetType();
            double valuefinal;
            if (dimensionType == 2)
            {
                valuefinal = (Math.PI / 180) * step["value"].Number();
            }
            else if (dimensionType == 1)
            {
                valuefinal = step["value"].Number() / dimUnit;
            }
            else
            {
                valuefinal = step["value"].Number();
            }

            // SystemValue takes system units, which is why the conversion above comes first.
            dim.SystemValue = valuefinal;
            LogHelper.WriteLog(this.GetType().Name, string.Format("名字{0}，值为：{1}", interfaceName, valuefinal), null, LogType.Info);
            return true;
        }

        private bool ConfigDriveType(JsonObject step, int i, out string msg)
        {
            msg = "";
            return true;
        }
        //环形阵列数量
        private bool ArrayCDriveType(JsonObject step, int i, out string msg)
        {
            msg = "";
            String interfaceName = step["interfaceName"].Text();
            String alias = step["name"].Text();
            string name = fileType == "SLDPRT" ? interfaceName : interfaceName + "^" + fileName + ".Part";
            Dimension dim = (Dimension)modelDoc.Parameter(name);

            if (dim == null)
            {
                msg = "圆周阵列不存在";
                log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                return false;
            }
            if (missionType == "check") { return true; }
            // 圆周阵列阵个数
            double instanceCount = step["value"].Number();
            dim.SystemValue = instanceCount;
            return true;
        }

        private bool VisiableDriveType(JsonObject step, int i, out string msg)
        {
            msg = "";
            String interfaceName = step["interfaceName"].Text();
            String alias = step["name"].Text();
            string checkExtraction = step["checkExtraction"].Text();
            // For an assembly, the feature is addressed inside instance -1 of the component named
            // after this file.
            string name = fileType == "SLDPRT" ? interfaceName : interfaceName + "^" + fileName + "-1@" + fileName;
            // A body feature is tried first, then a feature folder. Whichever selection succeeds
            // stays selected for the suppress or unsuppress call at the end.
            if (!modelDoc.Extension.SelectByID2(name, "BODYFEATURE", 0, 0, 0, false, 0, null, 0))
            {
                if (!modelDoc.Extension.SelectByID2(name, "FTRFOLDER", 0, 0, 0, false, 0, null, 0))
                {
                    msg = "特征不存在";
                    log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                    return false;
                }
            }

            if (missionType == "check") { return true; }
            try
            {
                // If FeatureByName finds nothing, the calls on the null feature throw, and the
                // catch reports the feature as missing.
                PartDoc partDoc = (PartDoc)modelDoc;
                Feature feature = (Feature)partDoc.FeatureByName(interfaceName);
                string featureKind = feature.GetTypeName();
                bool isSuppressed = feature.IsSuppressed();
                // With checkExtraction "1", a sketch (ProfileFeature) that is already suppressed
                // is left as it is, and the step succeeds without applying its value.
                if (checkExtraction == "1" && featureKind == "ProfileFeature" && isSuppressed)
                {
                    return true;
                }
            }
            catch
            {
                msg = "特征不存在";
                log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                return false;
            }

            // A value of 1 unsuppresses the selected item; any other value suppresses it.
            if (step["value"].Integer() == 1)
            {


                modelDoc.EditUnsuppress2();
            }
            else
            {
                modelDoc.EditSuppress2();
            }
            return true;
        }

        /// <summary>
        /// Only a feature folder is accepted. Selection naming and the suppress step then work as
        /// in VisiableDriveType.
        /// </summary>
        private bool GroupVisiableDriveType(JsonObject step, int i, out string msg)
        {
            msg = "";
            String interfaceName = step["interfaceName"].Text();
            String alias = step["name"].Text();
            string name = fileType == "SLDPRT" ? interfaceName : interfaceName + "^" + fileName + "-1@" + fileName;
            if (!modelDoc.Extension.SelectByID2(name, "FTRFOLDER", 0, 0, 0, false, 0, null, 0))
            {
                msg = "组不存在.";
                log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                return false;
            }
            if (missionType == "check") { return true; }
            if (step["value"].Integer() == 1)
            {
                modelDoc.EditUnsuppress2();
            }
            else
            {
                modelDoc.EditSuppress2();
            }
            return true;
        }

        private bool MaterialDriveType(JsonObject step, int i, out string msg)
        {
            msg = "";
            return true;
        }

        /// <summary>
        /// Runs each subModel step through its own ThreadAssembly task and waits for all of them
        /// before returning true. Messages and results from those tasks are not gathered here.
        /// </summary>
        private bool SubModelDriveType2(JsonObject steps, String files)
        {
            // Int32.Parse throws if the setting is not an integer. A limit of 1 makes the loop
            // wait after every task, so sub-models then run one at a time.
            int maxRunning = Int32.Parse(config.maxAssemblyProcess);
            List<Task> taskList = new List<Task>();
            for (int i = 0; i < steps.Length; i++)
            {
                if (steps[i]["driveType"].Text() != "subModel") { continue; };
                var step = steps[i];
                //多线程
                ThreadAssembly subModelWorker = new ThreadAssembly(modelDoc, swApp, files, missionType, modelingType, processId, step, fileName, config);
                Task subModelTask = Task.Run(() =>
                {

                    Thread.Sleep(100);
                    subModelWorker.threadAssembly();
                });
                taskList.Add(subModelTask);
                //这儿控制线程
                if (taskList.Count >= maxRunning)
                {
                    Task.WaitAny(taskList.ToArray());
                    // Only tasks that finished normally are removed. With a limit of 3, the third
                    // task added triggers a wait, and the fourth subModel step starts only after
                    // one of the first three has finished.
                    taskList = taskList.Where(t => t.Status != TaskStatus.RanToCompletion).ToList();
                }
            }
            // Waits for the tasks still in the list once every step has been started.
            Task.WaitAll(taskList.ToArray());
            return true;
        }

        /// <summary>
        /// Opens the extracted part for one sub-model and shows the configuration the assembly uses
        /// for it. It then drives the part's params with SwParamsDriver and closes it. In a "check"
        /// mission, the outcome depends only on whether the sub-driver returned a message.
        /// </summary>
        private bool SubModelDriveType(JsonObject step, int i, out string msg, out Json[] subCheckResult, String files)
        {
            subCheckResult = new Json[0];
            msg = "";
            String interfaceName = step["interfaceName"].Text();
            String alias = step["name"].Text();
            // The path is built from preSubModelPath, the process id and this file's name. With
            // process 7, file Frame and interface Leg, it ends in
            // swx7\VC~~\Frame\Leg^Frame.sldprt.
            string extractSldprtPath = config.preSubModelPath + "swx" + processId.ToString() + @"\VC~~\" + fileName + @"\" + interfaceName + "^" + fileName + ".sldprt";
            DirectoryInfo dir = new DirectoryInfo(extractSldprtPath);
            ModelDoc2 subDoc = swApp.ActivateDoc(files);
            ExtractEquation eqs = new ExtractEquation(swApp, default(CADBuilderConfig), processId, subDoc);
            // The configuration name is read through the document activated from files, before
            // subDoc is replaced by the sub-part below.
            String subConfigName = eqs.subConfigName(interfaceName);
            if (missionType == "check")
            {
                subDoc = openSwFile(extractSldprtPath);
            }
            else
            {
                // For edition 2020 the part is activated, or switched to, when it is already
                // loaded instead of being opened again.
                if (config.SWedition == "2020")
                {
                    swApp.ActivateDoc(extractSldprtPath);
                    subDoc = swApp.ActivateDoc(extractSldprtPath);
                }
                else
                {
                    subDoc = openSwFile(extractSldprtPath);
                }

            }
            Thread.Sleep(1000);
            if (subDoc != null)
            {
                subDoc.ShowConfiguration2(subConfigName);
            }
            JsonObject subSteps = step["params"];
            // If the part could not be opened or activated, the step fails, and CloseDoc is still
            // called on its path.
            if (subDoc == null)
            {
                swApp.CloseDoc(extractSldprtPath);
                msg = "子模型不存在.";
                log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                return false;
            }
            // A step without a params entry fails the same way.
            if (subSteps.Value == null)
            {
                swApp.CloseDoc(extractSldprtPath);
                msg = "子模型数据配置错误.";
                log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, msg + "(" + interfaceName + ").");
                return false;
            }
            SwParamsDriver driver = new SwParamsDriver(missionType, modelingType, subDoc, swApp, config);
            // msg and subCheckResult come directly from the sub-driver and become this step's
            // message and nested results.
            bool success = driver.start(subSteps, out msg, out subCheckResult, processId, subConfigName, files);
            // Closed after driving however it was opened.
            swApp.CloseDoc(extractSldprtPath);

            if (missionType == "check")
            {
                if (msg == "")
                {
                    return true;
                }
                else
                {
                    log(string.Format("{0}.{1}.", stepIndex, i + 1), alias, "子模型参数问题(" + interfaceName + ").");
                    return false;
                }

            }

            return success;
        }

        /// <summary>
        /// CSV文件读取 
        /// </summary>
        /// <returns></returns>
        public static bool OpenCSV(string filePath, out DataTable dt)
        {
            // Reads a comma-separated file into dt. The first line names the columns, and each
            // later line fills one row with as many fields as the header has. Fields are split on
            // every comma; quotes get no special treatment. On any exception it logs and returns
            // false, and dt keeps the rows read so far.
            dt = new DataTable();
            FileStream fs = null;
            StreamReader sr = null;
            try
            {
                System.Text.Encoding encoding = System.Text.Encoding.Default;
                fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                sr = new StreamReader(fs, encoding);
                string sline = "";
                string[] arrayLine = null;
                string[] header = null;
                int count = 0;
                bool isHeaderLine = true;
                while ((sline = sr.ReadLine()) != null)
                {
                    if (isHeaderLine)
                    {
                        header = sline.Split(',');
                        isHeaderLine = false;
                        count = header.Length;
                        for (int i = 0; i < count; i++)
                        {
                            DataColumn dc = new DataColumn(header[i]);
                            dt.Columns.Add(dc);
                        }
                    }
                    else
                    {
                        arrayLine = sline.Split(',');
                        DataRow dr = dt.NewRow();
                        for (int j = 0; j < count; j++)
                        {
                            dr[j] = arrayLine[j];
                        }

                        dt.Rows.Add(dr);
                    }
                }
                if (arrayLine != null && arrayLine.Length > 0)
                {
                    // The sort is set only on the default view, so dt.Rows keeps file order. It is
                    // skipped when the file has a header but no data lines. The columns hold
                    // strings, so the sort is textual: "10" comes before "9".
                    dt.DefaultView.Sort = header[0] + " asc";
                }
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(typeof(SwDefaultStepDriver).Name, "CSV文件读取失败:" + filePath + " " + ex.Message, ex, LogType.Error);
                return false;
            }
            finally
            {
                // Closed on every path, also when a short row or a read error ends the loop.
                sr?.Close();
                fs?.Close();
            }
        }

        private ModelDoc2 openSwFile(string filePath)
        {
            int errors = 0;
            int warnings = 0;
            // Tries to open the path as a part first, then as an assembly if that returns null.
            // Returns null when both attempts fail.
            ModelDoc2 swPartDoc = swApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocPART, 0, null, ref errors, ref warnings);
            if (swPartDoc == null)
            {
                return swApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocASSEMBLY, 0, null, ref errors, ref warnings);

            }
            else
            {
                return swPartDoc;
            }

        }

        /// <summary>
        /// Rewrites the matched equation as "name"=value using the name as stored. Width_ with 30
        /// becomes "Width_"=30. The value comes from double.ToString(), which follows the current
        /// culture.
        /// </summary>
        private bool SetEquationValue(string name, double newValue)
        {
            try
            {
                EquationMgr eqMgr = modelDoc.GetEquationMgr();
                int eqIndex;
                string correctName;
                eqIndex = GetEquationIndexByName(name, out correctName);
                if (eqIndex != -1)
                {
                    string equation = "\"" + correctName + "\"=" + newValue.ToString();
                    eqMgr.set_Equation(eqIndex, equation);
                    LogHelper.WriteLog(this.GetType().Name, string.Format("驱动模型:{0}-值为{1}，结果为:true", name, newValue), null, LogType.Info);
                    return true;
                }
                else
                {
                    LogHelper.WriteLog(this.GetType().Name, string.Format("驱动模型:{0}-值为{1}，结果为:false", name, newValue), null, LogType.Error);
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(this.GetType().Name, ("驱动模型:" + ex.Message + "，结果为:false"), ex);
                return false;
            }
        }

        /// <summary>
        /// Scans the equations in order and compares the text before the first '=' once surrounding
        /// spaces and quotes are removed. A stored name with one trailing underscore also matches,
        /// so looking up Width finds "Width_"=30. Returns the index of the first match and sets
        /// correctName to the stored name. Otherwise it returns -1 and correctName keeps the input,
        /// or an empty string for null.
        /// </summary>
        private int GetEquationIndexByName(string name, out string correctName)
        {
            EquationMgr eqMgr = modelDoc.GetEquationMgr();
            correctName = name ?? "";
            for (int i = 0; i <= eqMgr.GetCount() - 1; i++)
            {
                string equationName = eqMgr.get_Equation(i).Split('=')[0].Trim().Replace("\"", "");
                if (equationName == name || equationName == name + "_")
                {
                    correctName = equationName;
                    return i;
                }

            }
            return -1;
        }

        private string log(string mark, String interfaceName, String msg)
        {
            // Adds mark[name]-message; to driveResultMsg, increments the count, and writes the
            // same text to the log file as Info. The mark is stepIndex followed by the step's
            // 1-based number, so stepIndex 2 with loop index 0 gives "2.1.".
            driveResultMsg += (mark + "[" + interfaceName + "]-" + msg + ";");
            warningNum++;
            LogHelper.WriteLog(this.GetType().Name, (mark + "[" + interfaceName + "]-" + msg + ";"), null, LogType.Info);
            return driveResultMsg;
        }
        public string subConfigName(string interfaceName)
        {
            // Returns the referenced configuration of the first top-level component whose name
            // contains interfaceName, or an empty string if none does. Because this is a substring
            // match, Leg also matches Leg2 if Leg2 comes first.
            Component2 rootComponent = modelDoc.ConfigurationManager.ActiveConfiguration.GetRootComponent3(true);
            object[] children = (object[])rootComponent.GetChildren();
            String referencedConfString = "";
            for (int i = 0; i < children.Length; i++)
            {
                Component2 component = (Component2)children[i];
                if (component.Name2.Contains(interfaceName))
                {
                    referencedConfString = component.ReferencedConfiguration;
                    break;
                }
            }
            return referencedConfString;
        }

    }

}
