/*
 * Runs one SolidWorks process as a modelling worker. It launches or attaches to SolidWorks through
 * the COM Running Object Table, then takes JSON missions through runBuild, which dispatches on the
 * "type" field to a handler. Most handlers fetch the source file into a workspace folder keyed by
 * a request id, open it, drive parameters or convert it, save an output and upload it with
 * HttpClientHelper. Progress goes into the shared nowState struct and out through the callbacks
 * registered by the add* methods. swApp and processId are shared by every handler and are replaced
 * whenever SolidWorks is killed and restarted. The expected order is the constructor, then init or
 * a supplied swApp, then runBuild calls, one at a time.
 */
using System;
using System.IO;
using System.Net;
using System.Collections.Generic;
using Auto3dBuilderServer.core;
using Auto3dBuilderServer.core.function;
using Auto3dBuilderServer.tools;
using SolidWorks.Interop.sldworks;
using SolidWorks.Interop.swconst;
using System.Diagnostics;
using Newtonsoft.Json;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using AlnoTo.Enumable;
using AlnoTo.Extend;
using AlnoTo.core;
using System.Threading.Tasks;

namespace AlnoTo
{
    /// <summary>
    /// Holds one SolidWorks session together with its state and counters; every handler runs
    /// synchronously on the caller's thread, apart from the timed helpers and the launch timer.
    /// </summary>
    public class SwMaster
    {
        /// <summary>
        /// Public label for this worker; when the constructor receives "" it becomes a fresh GUID
        /// string.
        /// </summary>
        public string name;
        /// <summary>
        /// Fixed identity for the instance, returned by getGuid; it is generated separately from
        /// name, so the two differ even when name is defaulted.
        /// </summary>
        private string guid;
        private CADBuilderConfig config;
        /// <summary>
        /// Struct value holding the coarse state, the fine building state and the total, finished
        /// and error counters; callers of getState receive a copy.
        /// </summary>
        private CADBuilderStateData nowState;
        /// <summary>
        /// Multicast delegate fields: the add* methods append to them and each is invoked with ?.
        /// so that no listeners means no call.
        /// </summary>
        private CADBuilderStateChangeCallback stateChangeEvents;
        private BuildingStateChangeCallback buildingStateChangeEvents;
        private StartRunBuildingProcess startRunBuildingProcessEvents;
        private EndRunBuildingProcess endRunBuildingProcessEvents;
        private CADBuilderAddLogEventCallback builderAddLogEvents;
        /// <summary>
        /// Live COM reference to SolidWorks; set by the constructor, by GetComObjectFromProcessId,
        /// by initRestar, and cleared by exitSwApp.
        /// </summary>
        private SldWorks swApp;
        bool stepRunMark = true;
        string userName = Dns.GetHostName();
        //提前写的参数
        private string matLibPath = "";
        private string preSubModelPath = "";
        //solidworks启动状态
        private int processId;
        /// <summary>
        /// Polling timer used only during init; created at most once and disposed once the state
        /// reaches Ready.
        /// </summary>
        private System.Threading.Timer launchTimer;
        private void startLaunchTimer()
        {
            // The null guard keeps repeated calls from stacking a second polling timer.
            if (launchTimer == null)
            {
                // A due time of 0 makes the first attach attempt run at once on a thread-pool
                // thread, followed by attempts every 500 ms.
                launchTimer = new System.Threading.Timer(timerCallBack, null, 0, 500);
            }
        }
        /// <summary>
        /// Timer tick: it tries to attach and stops the timer once the attach has moved the state
        /// to Ready; otherwise it reschedules with an immediate next attempt and a 500 ms period.
        /// </summary>
        private void timerCallBack(object o)
        {
            this.GetComObjectFromProcessId();
            if (nowState.state == CADBuilderState.Ready)
            {
                this.launchTimer.Dispose();
            }
            else
            {
                this.launchTimer.Change(0, 500);
            }
        }
        /// <summary>
        /// Scans the Running Object Table for the moniker that SolidWorks registers under its
        /// process id. On a match it stores the object in swApp, sets the state to Ready and
        /// returns the object. Otherwise it returns null so the timer tries again.
        /// </summary>
        private object GetComObjectFromProcessId()
        {
            // Only the Init state set by init allows an attach; once Ready, or in any other state,
            // later ticks return at once without touching COM.
            if (nowState.state != CADBuilderState.Init) 
            {
                return null;
            }
            IRunningObjectTable runObjTable = null;
            IEnumMoniker enumMoniker= null;
            IBindCtx bindCtx = null;
            object runningObject = null;
            // The expected moniker text, for example "SolidWorks_PID_4312" when processId is 4312.
            string displayName = "SolidWorks_PID_" + Convert.ToString(processId);
            try
            {
                // The bind context comes from ole32 through the P/Invoke below; reserved must be
                // 0.
                SwMaster.CreateBindCtx(0, out bindCtx);
                bindCtx.GetRunningObjectTable(out runObjTable);
                runObjTable.EnumRunning(out enumMoniker);
                enumMoniker.Reset();
                // A zero pointer for the fetched count is allowed by COM when one element is
                // requested at a time.
                IntPtr fetched = new IntPtr(0);
                IMoniker[] monikers = new IMoniker[1];
                string monikerName = null;
                // Next returns 0 (S_OK) while it fetched a moniker; any other value ends the scan
                // and the method falls through to return null.
                while (enumMoniker.Next(1, monikers, fetched) == 0)
                {
                    monikers[0].GetDisplayName(bindCtx, null, out monikerName);
                    if (monikerName == displayName)
                    {
                        runObjTable.GetObject(monikers[0], out runningObject);
                        // The running object is cast to the SldWorks interface, so a
                        // non-SolidWorks object under that name would throw here.
                        swApp = (SldWorks)runningObject;
                        setNowState(CADBuilderState.Ready);
                        return runningObject;
                    }
                }
            }
            finally
            {
                // The table, enumerator and bind context are released on every exit path,
                // including the early return on a match; swApp keeps its own reference.
                if (runObjTable != null)
                {
                    Marshal.ReleaseComObject(runObjTable);
                }
                if (enumMoniker!= null)
                {
                    Marshal.ReleaseComObject(enumMoniker);
                }
                if (bindCtx != null)
                {
                    Marshal.ReleaseComObject(bindCtx);
                }
            }
            return null;
        }
        /// <summary>
        /// The state starts at Launch with a building state of Waiting and zeroed counters; it
        /// becomes Ready only through the init polling path, or Free once a runBuild finishes.
        /// </summary>
        public SwMaster(CADBuilderConfig config, SldWorks swApp = null, string name = "")
        {
            this.swApp = swApp;
            this.config = config;
            this.guid = Guid.NewGuid().ToString();
            // An empty name is replaced by a second new GUID, not by the guid field.
            if (name == "")
            {
                this.name = Guid.NewGuid().ToString();
            }
            else
            {
                this.name = name;
            }
            // default() zero-fills every field of the struct, including totalNum, before the
            // explicit assignments.
            CADBuilderStateData stateData = default(CADBuilderStateData);
            stateData.state = CADBuilderState.Launch;
            stateData.buildingState = ModelBuildState.Waiting;
            // new DateTime() is DateTime.MinValue, which marks that no start time has been
            // recorded yet.
            stateData.startTime = new DateTime();
            stateData.finishNum = 0;
            stateData.errorNum = 0;
            stateData.cadShow = false;
            this.nowState = stateData;
        }

        //获取掩码
        public string getGuid()
        {
            return this.guid;
        }

        /// <summary>
        /// Starts a new SolidWorks process and returns before it is attached. The Init state must
        /// be set first, because GetComObjectFromProcessId ignores every other state. After a 1 s
        /// pause the process id is recorded and the 500 ms polling timer attaches swApp and moves
        /// the state to Ready.
        /// </summary>
        public void init()
        {
            //处于初始化状态
            this.setNowState(CADBuilderState.Init);
            //运行solidwork 然后返回进程的进程信息
            var process = Process.Start(this.config.solidworksAppExePath, "-r");
            // 设置线程休眠1000毫秒
            Thread.Sleep(1000);
            // 拿到进程编号
            this.processId = process.Id;
            //开启线程启动计时任务
            this.startLaunchTimer();
        }


        /// <summary>
        /// Opens a document through OpenDoc6 and returns null when SolidWorks does not open it; the
        /// error and warning counts are discarded. The extension test is case-sensitive: only
        /// ".SLDASM" opens as an assembly with no options, while anything else, including ".sldasm"
        /// or ".STEP", is opened as a part with the Silent option.
        /// </summary>
        private ModelDoc2 openSwFile(string filePath)
        {
            string oArgs = null;
            int nErrors = 0;
            int nWarnings = 0;
            ModelDoc2 swDoc;
            if (Path.GetExtension(filePath) == ".SLDASM")
            {
                swDoc = swApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocASSEMBLY, 0, oArgs, ref nErrors, ref nWarnings);
            }
            else
            {
                swDoc = swApp.OpenDoc6(filePath, (int)swDocumentTypes_e.swDocPART, (int)swOpenDocOptions_e.swOpenDocOptions_Silent, oArgs, ref nErrors, ref nWarnings);
            }
            return swDoc;
        }

        /// <summary>
        /// 状态变更事件
        /// </summary>
        /// <param name="callback"></param>
        public void addStateChangeEvents(CADBuilderStateChangeCallback callback)
        {
            // Delegates are combined with +=, so registering the same callback twice makes it fire
            // twice; no method here removes a callback.
            stateChangeEvents += callback;
        }

        public void addBuildingStateChangeEvnets(BuildingStateChangeCallback callback)
        {
            buildingStateChangeEvents += callback;
        }

        public void addStartRunBuildingProcess(StartRunBuildingProcess callback)
        {
            startRunBuildingProcessEvents += callback;
        }

        public void addEndRunBUildingProcess(EndRunBuildingProcess callback)
        {
            endRunBuildingProcessEvents += callback;
        }

        public void addBuilderAddLogEvents(CADBuilderAddLogEventCallback callback)
        {
            builderAddLogEvents += callback;
        }


        /// <summary>
        /// 通用驱动入口
        /// </summary>
        /// <param name="missionData">请求数据</param>
        /// <param name="result">请求结果</param>
        /// <returns></returns>
        public ModelBuildResult runBuild(JsonObject missionData, out Json result)
        {
            //接收到任务后会执行此方法
            writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + missionData.Serialize() + System.Environment.NewLine);
            // Running is set before dispatch so that IsFree reports false for the whole job; every
            // branch ends at the Free assignment below, once its handler has returned.
            this.setNowState(CADBuilderState.Running);
            result = new Json();

            ModelBuildResult res;
            // The "type" field picks the handler, and the same field is also passed on to the
            // handlers as their model type.
            string type = missionData["type"].Text();
            //重建
            if (type == "rebuild")
            {
                res = this.buildModel(missionData, out string resultUploadPath, out string targetFilePathOfStep, out string previewModelExt, out string putGroupName, out string cover, out string resultMsg, out bool isNewBuild, out Json properties, out string ModelingTime);
                result.addProperty("state", res.ToString());
                result.addProperty("msg", resultMsg);
                // isCache is the text form of the negation of isNewBuild. buildModel sets
                // isNewBuild to true once the source file is confirmed on disk, so this reads
                // "True" only when the job stopped at the download stage.
                result.addProperty("isCache", (!isNewBuild).ToString());
                result.addProperty("targetFilePath", resultUploadPath);
                result.addProperty("targetFilePathOfStep", targetFilePathOfStep);
                result.addProperty("previewModelExt", previewModelExt);
                result.addProperty("targetFileGroupName", putGroupName);
                result.addProperty("cover", cover);
                result.addProperty("modelProperties", properties);
                result.addProperty("modelingTime", ModelingTime);
                result.addProperty("modelingServerSign", config.modelingServerSign);
            }
            //建模插件模式
            else if (type == "rebuildPlug")
            {
                // Plug-in mode reads and writes local paths taken from the mission and uploads
                // nothing, so only state and msg are reported.
                res = this.buildModel2(missionData, out string resultMsg);
                result.addProperty("state", res.ToString());
                result.addProperty("msg", resultMsg);
            }
            //校验
            else if (type == "check")
            {
                res = this.checkModel(missionData, out string resultMsg, out Json[] checkResult, out string ModelingTime);
                result.addProperty("state", res.ToString());
                result.addProperty("msg", resultMsg);
                // checkResult carries the per-parameter findings produced by SwParamsDriver; a
                // check can succeed while these report problems.
                result.addProperty("checkResult", checkResult);
                result.addProperty("modelingTime", ModelingTime);
            }
            // 缩略建模
            else if (type == "preview")
            {
                res = this.buildPreviewModel(missionData, out string resultUploadPath, out string previewModelExt, out string putGroupName, out string cover, out string resultMsg, out string ModelingTime);
                result.addProperty("state", res.ToString());
                result.addProperty("msg", resultMsg);
                // Preview results are always reported as cached, with the literal text "True".
                result.addProperty("isCache", (true).ToString());
                result.addProperty("targetFilePath", resultUploadPath);
                result.addProperty("previewModelExt", previewModelExt);
                result.addProperty("targetFileGroupName", putGroupName);
                result.addProperty("cover", cover);
                result.addProperty("modelingTime", ModelingTime);
            }
            // 提取方程
            else if (type == "extract")
            {
                // Extraction returns the extracted equations together with the URL of the re-saved
                // model; the file-related fields are sent empty.
                res = this.extractModel(missionData, out string noEquationUrl, out string resultMsg, out string ModelingTime, out List<Json> equation);
                result.addProperty("state", res.ToString());
                result.addProperty("msg", resultMsg);
                result.addProperty("isCache", (true).ToString());
                result.addProperty("targetFilePath", "");
                result.addProperty("previewModelExt", "");
                result.addProperty("targetFileGroupName", "");
                result.addProperty("cover", "");
                result.addProperty("noEquationUrl", noEquationUrl);
                result.addProperty("modelingTime", ModelingTime);
                result.addProperty("equation", equation);
            }
            else
            {
                // An unknown type runs no handler and is reported as DownloadError with an empty
                // result object.
                res = ModelBuildResult.DownloadError;
            }
            // 恢复为自由状态
            setNowState(CADBuilderState.Free);
            return res;
        }

        /// <summary>
        /// 建模基本流程
        /// </summary>
        /// <param name="missionData">请求的Json</param>
        /// <returns></returns>
        public ModelBuildResult buildModel(JsonObject missionData, out string resultUploadPath, out string targetFilePathOfStep, out string previewModelExt, out string putGroupName, out string cover, out string resultMsg, out bool isNewBuild, out Json properties, out string ModelingTime)
        {
            //开始处理方法设置组件名称
            startRunBuildingProcessEvents?.Invoke(missionData);
            // The header is built before totalNum is incremented, which is why getBuildInfoLog
            // prints totalNum + 1.
            string buildInfoLog = getBuildInfoLog(missionData);
            //构建添加日志方法
            writeLog(buildInfoLog);
            //处理进程id
            processId = this.swApp.GetProcessID();
            //上传的路径
            string url = "";

            // 上传群组，其实是oss  object storage service 缩写)
            resultUploadPath = missionData["ossUrl"].Text();
            putGroupName = "";
            //返回信息 
            resultMsg = "";
            isNewBuild = false;
            cover = "";
            targetFilePathOfStep = "";
            Json[] checkResult = new Json[0];
            properties = new Json();

            /****基本参数****/
            //源文件名称
            string sourceFileName = missionData["fileName"].Text();
            string modelType = missionData["type"].Text();
            string requestType = missionData["requestType"].Text();
            string requestKey = missionData["requestKey"].Text();
            string requestId = missionData["requestId"].Text();
            string sourceFilePath = missionData["sourceFilePath"].Text();
            string sourceFileGroupName = missionData["sourceFileGroupName"].Text();
            double modelingType = missionData["modelingType"].Number();
            // The reported preview extension is simply the requested output type, for example
            // "glb".
            previewModelExt = requestType;
            // 建模计时开始
            var watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            // 总数
            nowState.totalNum++;
            // Probes the session and restarts SolidWorks if the probe throws; the returned flag is
            // not checked.
            existSW();
            try
            {
                DetectMemory detectMemory = new DetectMemory();
                // config.CurrentMemory is parsed on every job, and a value that does not parse
                // throws into the catch below, so the job goes on without the check. When the
                // reading is over the limit, SolidWorks is killed and restarted with 30 s waits on
                // each side, which adds about one minute to the job.
                if(detectMemory.CurrentMemory(processId)> Int64.Parse(config.CurrentMemory))
                {
                    this.killSW();
                    Thread.Sleep(30000);
                    this.openSW();
                    Thread.Sleep(30000);
                }
            }
            catch(Exception e)
            {
                LogHelper.WriteLog(GetType().Name, "强杀重启出错:" + e.Message, null, LogType.Error);
            }
     
            // Asks SolidWorks to close documents left by earlier jobs before this one is opened.
            swApp.CloseAllDocuments(false);
            setBuildingState(ModelBuildState.Downloading);
            //创建下载文件的进程目录
            CreateFolder createFolder = new CreateFolder();
            //获取文件的拓展名称
            string[] source = sourceFileName.Split('.');
            // The extension is the text after the last dot: "part.v2.SLDPRT" gives "SLDPRT", and a
            // name with no dot yields the whole name.
            string sourceFileExtension = source[source.Length - 1];

            //在工作空间里创建下载文件夹
            string file = getWorkspaceFilePath(createFolder.creatFilePath(config.rootSourceFilePath), requestId + "." + sourceFileExtension);
            string targetFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), requestId + "." + requestType);
            string stepFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), requestId + ".step");
            string stlFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), requestId + ".stl");


            //文件已存在
            if (File.Exists(file))
            {
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 使用本地文件." + System.Environment.NewLine);
            }
            else
            {
                try
                {
                    HttpClientHelper httpClientHelper = new HttpClientHelper(config);
                    var path = resultUploadPath;
                    // A download still running after 30 seconds fails, so no half-written file is opened.
                    if (!Task.Run(async () =>
                    {
                        await httpClientHelper.GetAsync(path, file);
                    }).Wait(30000))
                    {
                        // The timeout is thrown into the catch below and is counted and reported
                        // like any other download failure (errCode 10001).
                        throw new TimeoutException("下载超时");
                    }
                }
                // 下载出错
                catch (Exception e)
                {
                    // Wait wraps exceptions from GetAsync in an AggregateException; any of them
                    // lands here, increments errorNum and returns DownloadError.
                    nowState.errorNum++;
                    resultMsg = "建模异常(errCode:10001);";
                    LogHelper.WriteLog(GetType().Name, resultUploadPath + ":" + e.Message, null, LogType.Error);

                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载失败(" + file + ")" + System.Environment.NewLine);
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.DownloadError;
                }
            }
           
            FileInfo fileInfo = new FileInfo(file);
            // The second check catches a download that completed without writing the file (errCode
            // 10002); unlike the catch above, it leaves errorNum unchanged.
            if (!fileInfo.Exists)
                //通过网云下载下来的文件
            {
                resultMsg = "建模异常(errCode:10002);";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载失败(" + file + ")" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.DownloadError;
            }

            writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载成功(" + file + ")" + System.Environment.NewLine);
            isNewBuild = true;
            setBuildingState(ModelBuildState.Opening);
            ModelDoc2 swDoc;

            try
            {
                // Opening is limited to 180000 ms (3 minutes); on timeout CallWithTimeout restarts
                // SolidWorks and returns null, which the null check below reports as errCode
                // 20002.
                swDoc = this.CallWithTimeout(file,180000);
            }
            catch (Exception exDetail)
            {
                // Exceptions from the open, including one rethrown by EndInvoke after a timeout,
                // are reported as errCode 20001.
                nowState.errorNum++;
                resultMsg = "建模异常(errCode:20001);";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开失败" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.OpenError;
            }
            // 如果打开失败，设置返回值，退出
            if (swDoc == null)
            {
                nowState.errorNum++;
                resultMsg = "建模异常(errCode:20002);";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开失败" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.OpenError;
            }

            writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开成功" + System.Environment.NewLine);
            try
            {
                // 新建，校验，预览，方程式，转换
                setBuildingState(ModelBuildState.Building);
                var changeColour = new ChangeColour();
                //设置新装配体颜色
                if (sourceFileExtension == "SLDASM")
                {
                    changeColour.ChangeColor(swApp);
                }

                SwParamsDriver swDriver = new SwParamsDriver(modelType,modelingType, swDoc, swApp, config);
                // The driver applies missionData["params"] to the open document. Any message it
                // returns is kept in resultMsg, and a non-empty resultMsg turns the final result
                // from Success into Warning.
                swDriver.start(missionData["params"], out resultMsg, out checkResult, processId, sourceFileExtension, file);

                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] resultMsg:" + resultMsg + System.Environment.NewLine);

                // 重建确认并保存
                bool editResult = swDoc.EditRebuild3();
                GetProperties getProperties = new GetProperties();
                // Properties are read after the rebuild, so they reflect the new parameter values.
                properties = getProperties.getProperties(swDoc, sourceFileExtension);
                if (!editResult)
                {
                    resultMsg = "输入参数异常;" + resultMsg;
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 输入参数异常." + System.Environment.NewLine);
                }

                string resMsg = resultMsg == "" ? "构建成功!" : resultMsg;
                //输出返回信息
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 构建信息:" + resMsg + System.Environment.NewLine);
            }
            catch
            {
                // Any exception while driving the model resets properties and returns BuildError
                // (errCode 30001).
                nowState.errorNum++;
                properties = new Json();
                resultMsg = "建模异常(errCode:30001);";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 构建失败." + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.BuildError;
            }
            // 输出文件位置
            try
            {
                OutputFile output = new OutputFile(swApp, swDoc, targetFileName, processId, config);
                string outputFileMsg = "";
                FileInfo BeforeExtractFile = new FileInfo(file);
                // Bytes are converted to megabytes, for example 15728640 / 1024 / 1024 = 15.0.
                double beforeExtractFileSize = BeforeExtractFile.Length / 1024d / 1024d;
                // The switch compares upper-cased text: DWG and DXF share Output2D, STP and STEP
                // share the 60 s timed STEP export, and STL, SLDPRT and SLDASM are plain SaveAs3
                // calls whose return codes are ignored. Any other type falls to OutputReplaceSW.
                switch (requestType.ToUpper())
                {
                    // 输出dwg文件
                    case "DWG":
                        outputFileMsg = output.Output2D(file, sourceFileExtension, missionData);
                        break;
                    // 输出dxf文件
                    case "DXF":
                        outputFileMsg = output.Output2D(file, sourceFileExtension, missionData);
                        break;
                    case "GLB":
                        // A source over 10 MB skips GLB conversion and saves only the STL. The
                        // upload step then sees that the .glb file is missing and sends the STL
                        // instead.
                        if (beforeExtractFileSize > 10) 
                        {
                            swDoc.SaveAs3(stlFileName, 0, 0);
                        }
                        else
                        {
                            outputFileMsg = SaveGLBCallWithTimeout(targetFileName, stepFileName, stlFileName, swDoc, 60000);
                        }
                        break;
                    case "STP":
                        outputFileMsg = SaveSTPSTEPCallWithTimeout(targetFileName, swDoc, 60000);
                        break;
                    case "STEP":
                        outputFileMsg = SaveSTPSTEPCallWithTimeout(targetFileName, swDoc, 60000);
                        break;
                    case "STL":
                        swDoc.SaveAs3(targetFileName, 0, 0);
                        break;
                    case "SLDPRT":
                        swDoc.SaveAs3(targetFileName, 0, 0);
                        break;
                    case "SLDASM":
                        swDoc.SaveAs3(targetFileName, 0, 0);
                        break;
                    default:
                        outputFileMsg = output.OutputReplaceSW();
                        break;
                }
                // The output helpers report failure by returning a non-empty message, which
                // becomes resultMsg and ends the job as BuildError.
                if(outputFileMsg!= "")
                {
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 输出文件出错:"+ outputFileMsg +" " + System.Environment.NewLine);
                    resultMsg = outputFileMsg;
                    nowState.errorNum++;
                    properties = new Json();
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.BuildError;
                }
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 输出路径:" + targetFileName + " " + System.Environment.NewLine);
                swDoc = null;


                // CloseDoc is given the bare file name of the downloaded source, for example
                // "r1.SLDASM", not its full path.
                swApp.CloseDoc(fileInfo.Name);


                swApp.CloseAllDocuments(false);

            }
            catch
            {
                // Exceptions from any output path, including one rethrown by a timed helper's
                // EndInvoke, become errCode 40001.
                nowState.errorNum++;
                properties = new Json();
                resultMsg = "建模异常(errCode:40001);";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 输出文件失败." + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.BuildError;
            }



            setBuildingState(ModelBuildState.Uploading);
            string targetUploadResponse ="";
            string stepUploadResponse = "";

            // The upload name is taken before the STL substitution below, so when r1.glb is
            // missing, the contents of r1.stl are posted under the name "r1.glb".
            string targetUploadName = Path.GetFileName(targetFileName);
            if (requestType.ToUpper() == "GLB" && !File.Exists(targetFileName))
            {
                targetFileName = stlFileName;
            }
            // When requested, the file at stepFileName is uploaded as well, and the first URL of
            // its response becomes targetFilePathOfStep.
            bool shouldCreateStep = missionData["shouldCreateStep"].Boolean();

            try
            {
                HttpClientHelper httpClientHelper = new HttpClientHelper(config);


                //以流的方式上传文件
                Task.Run(async () =>
                {
                    targetUploadResponse = await httpClientHelper.PostAsync(targetFileName, targetUploadName);
                }).Wait();

                if (shouldCreateStep)
                {
                    string stepUploadName = requestId + ".step";
                    Task.Run(async () =>
                    {
                        stepUploadResponse = await httpClientHelper.PostAsync(stepFileName, stepUploadName);
                    }).Wait();

                    // The response text must deserialize to FileResModel with at least one
                    // fileUrl; null data or an empty array throws into the catch, giving errCode
                    // 50001.
                    FileResModel fileResModel =
                        JsonConvert.DeserializeObject<FileResModel>(stepUploadResponse);
                    targetFilePathOfStep = fileResModel.data.fileUrl[0];
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传step成功：" + targetFilePathOfStep + System.Environment.NewLine);
                }

            }
            catch (Exception ex)
            {
                nowState.errorNum++;
                properties = new Json();
                resultMsg = "建模异常(errCode:50001);";
                LogHelper.WriteLog(GetType().Name, targetFileName + ":" + ex.Message, null, LogType.Error);
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传失败" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.UploadError;
            }

            try
            {

                FileResModel fileResModel =
                    JsonConvert.DeserializeObject<FileResModel>(targetUploadResponse);
                // The URL is taken only while the output file still exists on disk; otherwise url
                // stays "" and the empty-URL branch below fails the job.
                if (File.Exists(targetFileName))
                {
                    url = fileResModel.data.fileUrl[0];
                    cover = url;
                    resultUploadPath = url;
                }
            }
            catch (Exception ex)
            {
                nowState.errorNum++;
                resultMsg = "建模异常(errCode:50002);";
                LogHelper.WriteLog(GetType().Name, "上传返回失败:" + ex.Message, null, LogType.Error);
                properties = new Json();
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传返回失败(" + putGroupName + "/" + url + ")" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.UploadError;
            }

            // An empty URL always fails the job with UploadError; an SLDASM request gets its own
            // message, and any other type keeps the message it already had.
            if (url == "" || url == null)
            {
                properties = new Json();
                if ((requestType.ToUpper() == "SLDASM"))
                {
                    nowState.errorNum++;
                    resultMsg = "单零件无法保存为装配体;";
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 单零件无法保存为装配体(" + putGroupName + "/" + url + ")" + System.Environment.NewLine);
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.UploadError;
                }
                else
                {
                    nowState.errorNum++;
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传文件发成错误：(" + url + ")" + System.Environment.NewLine);
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.UploadError;
                }

            }
            else
            {
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传成功：(" + url + ")" + System.Environment.NewLine);
            }
            // finishNum counts both Success and Warning outcomes, since both reach this point.
            nowState.finishNum++;
            setBuildingState(ModelBuildState.Finished);
            setNowState(CADBuilderState.Free);
            //完成执行的方法
            endRunBuildingProcessEvents?.Invoke(missionData);
            watch.Stop();
            ModelingTime = watch.ElapsedMilliseconds.ToString();

            // Any warning collected from the driver, the rebuild or the output step keeps the
            // result at Warning.
            if (resultMsg == "")
            {
                return ModelBuildResult.Success;
            }
            else
            {

                return ModelBuildResult.Warning;
            }
        }

        /// <summary>
        /// 建模插件模式 
        /// </summary>
        /// <param name="missionData"></param>
        /// <param name="resultMsg"></param>
        /// <returns></returns>
        private ModelBuildResult buildModel2(JsonObject missionData, out string resultMsg)
        {
            // Plug-in handler: no download, upload, counters or building states; it opens a local
            // file, applies params and saves to a local output path.
            resultMsg = "";
            Json[] checkResult = new Json[0];
            //处理进程id
            processId = this.swApp.GetProcessID();
            // 插件模式的设置只用于本次建模，不改动服务的设置
            CADBuilderConfig config = this.config;
            config.matLibPath = "";
            config.SWedition = "2020";
            config.maxAssemblyProcess = "10";



            //上传路径
            string sourceFilePath = (missionData["sourceFilePath"].Text());
            string targetFilePath = (missionData["outputPath"].Text());


            string modelType = missionData["type"].Text();

            FileInfo fileInfo = new FileInfo(sourceFilePath);


            // modelingType is read as text and converted inside the try below, so a non-numeric
            // value ends as BuildError.
            string modelingType = missionData["modelingType"].Text();

            // The open is not wrapped in CallWithTimeout, so a hung open blocks this call.
            ModelDoc2 swDoc = openSwFile(sourceFilePath);
            // 如果打开失败，设置返回值，退出
            if (swDoc == null)
            {
                writeLog("[" + DateTime.Now.ToString() + "] 打开失败" + System.Environment.NewLine);
                LogHelper.WriteLog(GetType().Name, "打开模型失败：swDoc为null;" + "路径：" + sourceFilePath, null, LogType.Error);
                setNowState(CADBuilderState.Free);
                return ModelBuildResult.OpenError;
            }

            writeLog("[" + DateTime.Now.ToString() + "] 打开成功" + System.Environment.NewLine);
            try
            {
                SwParamsDriver swDriver = new SwParamsDriver(modelType,Convert.ToDouble(modelingType), swDoc, swApp, config);
                // The driver is always told the file is "SLDPRT", whatever the source extension.
                swDriver.start(missionData["params"], out resultMsg, out checkResult, processId, "SLDPRT", sourceFilePath);

                Console.WriteLine("build-log:" + resultMsg);

                // 重建确认并保存
                bool editResult = swDoc.EditRebuild3();
                if (!editResult)
                {
                    resultMsg = "输入参数异常;" + resultMsg;
                    LogHelper.WriteLog(GetType().Name, "输入参数异常:" + resultMsg, null, LogType.Error);
                }

                string resMsg = resultMsg == "" ? "构建成功!" : resultMsg;
                //输出返回信息
                writeLog("[" + DateTime.Now.ToString() + "] 构建信息:" + resMsg + System.Environment.NewLine);
                // 输出文件位置
                // 不显示 话筒图标
                swApp.SetUserPreferenceIntegerValue(75, 214);
                // 输出文件
                int exportResult = swDoc.SaveAs3(targetFilePath, 0, 0);
                writeLog(string.Format("[{0}] 输出路径{1}:{2} {3}", new object[]
                            {

                            DateTime.Now.ToString(),
                            exportResult,
                            targetFilePath,
                            Environment.NewLine
                            }));

                swDoc = null;
                swApp.CloseDoc(fileInfo.Name);
            }
            catch (Exception ex)
            {
                // Any exception from driving, rebuilding or saving is logged with the message
                // gathered so far and returns BuildError.
                LogHelper.WriteLog(GetType().Name, "构建失败:" + ex.Message + "*********返回信息:" + resultMsg, ex, LogType.Error);
                writeLog("[" + DateTime.Now.ToString() + "] 构建失败." + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                return ModelBuildResult.BuildError;
            }

            LogHelper.WriteLog(GetType().Name, "返回信息:" + resultMsg, null, LogType.Error);
            // A non-empty driver or rebuild message gives Warning, as in buildModel.
            if (resultMsg == "")
            {
                return ModelBuildResult.Success;
            }
            else
            {
                return ModelBuildResult.Warning;
            }
        }

        /// <summary>
        /// 驱动校验工作，校验是否满足参数要求
        /// </summary>
        /// <param name="missionData"></param>
        /// <param name="resultMsg"></param>
        /// <param name="checkResult"></param>
        /// <returns></returns>
        public ModelBuildResult checkModel(JsonObject missionData, out string resultMsg, out Json[] checkResult, out string ModelingTime)
        {
            //开始处理方法设置组件名称
            startRunBuildingProcessEvents?.Invoke(missionData);
            // Check handler: it downloads and opens the model and runs the driver in check mode,
            // but it does not rebuild, save or upload anything.
            string buildInfoLog = getBuildInfoLog(missionData);
            //构建添加日志方法
            writeLog(buildInfoLog);
            //处理进程id
            processId = this.swApp.GetProcessID();
            //返回信息 
            resultMsg = "";
            checkResult = new Json[0];
            Json properties = new Json();
            string fileName = missionData["fileName"].Text();
            Stopwatch watch = new System.Diagnostics.Stopwatch();
            string filePath = missionData["sourceFilePath"].Text();
            string sourceFileGroupName = missionData["sourceFileGroupName"].Text();
            bool useCache = missionData["useCache"].Boolean();
            string keyPath = missionData["requestId"].Text();
            string modelType = missionData["type"].Text();

            // 建模计时开始
            
            watch.Start();
            //设置总数
            nowState.totalNum++;
            // One outer try covers the whole job, so an invalid workspace file name or a failing
            // open also ends as BuildError.
            try
            {
                setBuildingState(ModelBuildState.Downloading);
                //创建下载文件的进程目录
                CreateFolder createFolder = new CreateFolder();
                //获取文件的拓展名称
                string[] source = fileName.Split('.');
                string sourceFileExtension = source[source.Length - 1];
                //在工作空间里创建下载文件夹
                string file = getWorkspaceFilePath(createFolder.creatFilePath(config.rootSourceFilePath), keyPath + "." + sourceFileExtension);
                //文件已存在
                if (File.Exists(file))
                {
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 使用本地文件." + System.Environment.NewLine);
                }
                else
                {
                    try
                    {
                        //如果不存在的通过网云下载下来的
                        HttpClientHelper httpClientHelper = new HttpClientHelper(this.config);
                        var path = filePath;
                        // No time limit applies to this download, unlike the 30 s limit in
                        // buildModel.
                        Task.Run(async () =>
                        {
                            await httpClientHelper.GetAsync(path, file);
                        }).Wait();

                    }
                    // 下载出错
                    catch (Exception e)
                    {
                        nowState.errorNum++;
                        LogHelper.WriteLog(GetType().Name, filePath + ":" + e.Message, null, LogType.Error);
                       
                        writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载失败(" + file + ")" + System.Environment.NewLine);
                        setNowState(CADBuilderState.Free);
                        watch.Stop();
                        ModelingTime = watch.ElapsedMilliseconds.ToString();
                        return ModelBuildResult.DownloadError;
                    }
                }
                FileInfo fileInfo = new FileInfo(file);
                if (!fileInfo.Exists)
                //通过网云下载下来的文件
                
                {
                    nowState.errorNum++;
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载失败(" + file + ")" + System.Environment.NewLine);
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.DownloadError;
                }
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载成功(" + file + ")" + System.Environment.NewLine);

                // A 500 ms pause separates the download from the open.
                Thread.Sleep(500);
                setBuildingState(ModelBuildState.Opening);
                ModelDoc2 swDoc = openSwFile(file);
                // 如果打开失败，设置返回值，退出
                if (swDoc == null)
                {
                    nowState.errorNum++;
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开失败" + System.Environment.NewLine);
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.OpenError;
                }

                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开成功" + System.Environment.NewLine);
                setBuildingState(ModelBuildState.Building);

                // The modelling type passed is 0 and the extension passed is empty; only the
                // parameters and the file are used for the check.
                SwParamsDriver swDriver = new SwParamsDriver(modelType, 0, swDoc, swApp, config);
                swDriver.start(missionData["params"], out resultMsg, out checkResult, processId, "", file);

                Console.WriteLine("check-log:" + resultMsg);
                string resMsg = resultMsg == "" ? "校验完成!" : resultMsg;
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 校验信息:" + System.Environment.NewLine + " " + resMsg);

                swDoc = null;
                swApp.CloseDoc(fileInfo.Name);
                // The document is closed without saving, so a check leaves the workspace source
                // file as downloaded.
                swApp.CloseAllDocuments(false);
            }
            catch
            {
                nowState.errorNum++;
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 校验失败." + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.BuildError;
            }
            nowState.finishNum++;
            setBuildingState(ModelBuildState.Finished);
            setNowState(CADBuilderState.Free);

            //完成执行的方法
            endRunBuildingProcessEvents?.Invoke(missionData);
            watch.Stop();
            ModelingTime = watch.ElapsedMilliseconds.ToString();
            // A check that runs to the end returns Success even when resultMsg is non-empty; its
            // findings travel in checkResult.
            return ModelBuildResult.Success;
        }

        /// <summary>
        /// 缩略建模 输出glb文件
        /// </summary>
        /// <param name="missionData"></param>
        /// <returns></returns>
        public ModelBuildResult buildPreviewModel(JsonObject missionData, out string resultUploadPath, out string previewModelExt, out string putGroupName, out string cover, out string resultMsg, out string ModelingTime)
        {
            //开始处理方法设置组件名称
            startRunBuildingProcessEvents?.Invoke(missionData);
            string buildInfoLog = getBuildInfoLog(missionData);
            //构建添加日志方法
            writeLog(buildInfoLog);

            // Before upload, resultUploadPath and cover both hold the source URL; they change only
            // if the upload succeeds and the model file exists.
            resultUploadPath = missionData["ossUrl"].Text();
            cover = missionData["ossUrl"].Text();
            string url = "";
            putGroupName = "";
            //返回信息 
            resultMsg = "";

            /****基本参数****/
            //源文件名称
            string sourceFileName = missionData["fileName"].Text();
            string sourceFileGroupName = missionData["sourceFileGroupName"].Text();
            bool useCache = missionData["useCache"].Boolean();
            // Preview files are keyed by requestKey, not requestId, so they do not share workspace
            // names with buildModel for the same request.
            string keyPath = missionData["requestKey"].Text();
            string modelType = missionData["type"].Text();

            string requestType = missionData["requestType"].Text();
            string localfilePath = "";
            previewModelExt = "glb";
            Json[] checkResult = new Json[0];
            // 建模计时开始
            Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            //设置总数
            nowState.totalNum++;
            setBuildingState(ModelBuildState.Downloading);
            //创建下载文件的进程目录
            CreateFolder createFolder = new CreateFolder();
            //获取文件的拓展名称
            string[] source = sourceFileName.Split('.');
            string sourceFileExtension = source[source.Length - 1];
            //在工作空间里创建下载文件夹
            localfilePath = getWorkspaceFilePath(createFolder.creatFilePath(config.rootSourceFilePath), keyPath + "." + sourceFileExtension);
            //文件已存在
            if (File.Exists(localfilePath))
            {
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 使用本地文件." + System.Environment.NewLine);
            }
            else
            {
                try
                {
                    //如果不存在的通过网云下载下来的
                    HttpClientHelper httpClientHelper = new HttpClientHelper(this.config);
                    var path = resultUploadPath;
                    Task.Run(async () =>
                    {
                        await httpClientHelper.GetAsync(path, localfilePath);
                    }).Wait();

                }
                // 下载出错
                catch (Exception e)
                {
                    nowState.errorNum++;
                    resultMsg = "下载失败";
                    LogHelper.WriteLog(GetType().Name, resultUploadPath + ":" + e.Message, null, LogType.Error);
                   
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载失败(" + localfilePath + ")" + System.Environment.NewLine);
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.DownloadError;
                }
            }

            FileInfo fileInfo = new FileInfo(localfilePath);
            if (!fileInfo.Exists)
            //通过网云下载下来的文件
            {
                nowState.errorNum++;
                resultMsg = "下载失败";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载失败(" + localfilePath + ")" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.DownloadError;
            }

            writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载成功(" + localfilePath + ")" + System.Environment.NewLine);
            Thread.Sleep(500);
            string targetFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), keyPath + "." + requestType);
            string imgType = "jpg";
            string targetImgFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), keyPath + "." + imgType);
            bool isExistCache = false;
            // With useCache set, the presence of a cached target is only logged, and the model is
            // opened and converted either way.
            if (useCache)
            {
                FileInfo fileInfoCache = new FileInfo(targetFileName);
                if (fileInfoCache.Exists)
                {
                    isExistCache = true;
                }
                string cacheExist = isExistCache ? "存在目标缓存" : "未找到目标缓存";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + cacheExist + "(" + targetFileName + ")" + System.Environment.NewLine);
            }
            //打开 零件
            setBuildingState(ModelBuildState.Opening);
            var swDoc = openSwFile(localfilePath);
            // 如果打开失败，设置返回值，退出
            if (swDoc == null)
            {
                nowState.errorNum++;
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开失败" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.OpenError;
            }

            writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开成功" + System.Environment.NewLine);
            try
            {
                setBuildingState(ModelBuildState.Building);
                StepToGlb stepToGlb = new StepToGlb();
               
                //去掉线程
                var changeColour = new ChangeColour();
                // Thread features are removed before colouring; assemblies are recoloured through
                // the application and parts through the document.
                changeColour.RemoveThread(swDoc);
                //装配体必须设置颜色
                if (sourceFileExtension == "SLDASM")
                {
                    changeColour.ChangeColor(swApp);
                }
                else
                {
                    changeColour.SetColor(swDoc);
                }
                int saveResult = 0;
               
                string tempStepFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), keyPath + "." + "step");
                // 临时文件去掉话筒
                swApp.SetUserPreferenceIntegerValue(75, 214);
                // A STEP file is saved first because StepToGlb converts from that file, not from
                // the open document.
                saveResult = swDoc.SaveAs3(tempStepFileName, 0, 0);

                
              
                // An old glb of the same key is removed first, so a failed conversion falls back to STL.
                File.Delete(targetFileName);
                stepToGlb.stepToGlb(tempStepFileName, targetFileName, config);
                // If no GLB appears, the model is saved as STL under the same key and the reported
                // extension becomes "stl"; for key "k9" the upload then sends k9.stl.
                if (!File.Exists(targetFileName))
                {
                    previewModelExt = "stl";
                    targetFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), keyPath + "." + "stl");
                    saveResult = swDoc.SaveAs3(targetFileName, 0, 0);
                }               
                // The preview image is written by saving the document under a .jpg name.
                int imgSaveResult = swDoc.SaveAs3(targetImgFileName, 0, 0);
               

                writeLog(string.Format("[{0}] 输出路径{1}:{2} {3}", new object[]
                            {
                            DateTime.Now.ToString("HH:mm:ss:fff"),
                            saveResult,
                            targetFileName,
                            Environment.NewLine
                            }));
                writeLog(string.Format("[{0}] 输出路径{1}:{2} {3}", new object[]
                            {

                            DateTime.Now.ToString("HH:mm:ss:fff"),
                            imgSaveResult,
                            targetImgFileName,
                            Environment.NewLine
                            }));
                swDoc = null;
                swApp.CloseDoc(fileInfo.Name);
            }
            catch 
            {
                // Any exception in colouring, saving or converting gives BuildError with the
                // message "构建失败".
                nowState.errorNum++;
                resultMsg = "构建失败";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 构建失败." + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.BuildError;
            }
            setBuildingState(ModelBuildState.Uploading);
            string targetUploadResponse = ""; string imgUploadResponse = "";

            // The image is uploaded as the model's base name plus ".jpg", for example "k9.jpg".
            string targetBaseName = Path.GetFileNameWithoutExtension(targetFileName);
            string targetUploadName = Path.GetFileName(targetFileName);
            //上传
            try
            {
                HttpClientHelper httpClientHelper = new HttpClientHelper(this.config);
                //以流的方式上传文件
                Task.Run(async () =>
                {
                    targetUploadResponse = await httpClientHelper.PostAsync(targetFileName, targetUploadName);
                }).Wait();

                Task.Run(async () =>
                {
                    imgUploadResponse = await httpClientHelper.PostAsync(targetImgFileName, targetBaseName + "." + imgType);
                }).Wait();

                // Both responses must parse to FileResModel; a failure in either lands in the
                // UploadError catch below.
                FileResModel fileResModel =
                     JsonConvert.DeserializeObject<FileResModel>(targetUploadResponse);
                FileResModel imgResModel =
                   JsonConvert.DeserializeObject<FileResModel>(imgUploadResponse);

                // When the model file is missing, url and resultUploadPath keep their earlier
                // values, yet the job still continues to Success.
                if (File.Exists(targetFileName))
                {
                    url = fileResModel.data.fileUrl[0];
                    cover = imgResModel.data.fileUrl[0];
                    resultUploadPath = url;

                }

                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传成功(" + putGroupName + "/" + resultUploadPath + ")" + System.Environment.NewLine);
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传成功(" + putGroupName + "/" + cover + ")" + System.Environment.NewLine);
            }
            catch (Exception ex)
            {
                nowState.errorNum++;
                resultMsg = "上传失败";
                LogHelper.WriteLog(GetType().Name, targetFileName + ":" + ex.Message, null, LogType.Error);
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传失败" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.UploadError;
            }
            nowState.finishNum++;
            setBuildingState(ModelBuildState.Finished);
            setNowState(CADBuilderState.Free);

            //完成执行的方法
            endRunBuildingProcessEvents?.Invoke(missionData);
            watch.Stop();
            ModelingTime = watch.ElapsedMilliseconds.ToString();
            return ModelBuildResult.Success;
        }

        /// <summary>
        /// 提取方程式 输出txt文件
        /// </summary>
        /// <param name="missionData"></param>
        /// <param name="resultMsg"></param>
        /// <returns></returns>
        public ModelBuildResult extractModel(JsonObject missionData, out string noEquationUrl, out string resultMsg, out string ModelingTime, out List<Json> equation)
        {
            //开始处理方法设置组件名称
            startRunBuildingProcessEvents?.Invoke(missionData);
            string buildInfoLog = getBuildInfoLog(missionData);
            //构建添加日志方法
            writeLog(buildInfoLog);
            //处理进程id
            processId = this.swApp.GetProcessID();
            string targetFilePath;
            string noEquationsFileName;
            string noEquationsFileNameExtension;
            //上传路径

            string ossUrl = missionData["ossUrl"].Text();

            noEquationUrl = "";
            //返回信息 
            resultMsg = "";
            // 建模计时开始
            Stopwatch watch = new System.Diagnostics.Stopwatch();
            watch.Start();
            //总数
            nowState.totalNum++;
            // runBuild has already set Running; setting it again here notifies listeners a second
            // time.
            setNowState(CADBuilderState.Running);
            setBuildingState(ModelBuildState.Downloading);

            /****基本参数****/
            //源文件名称
            string sourceFileName = missionData["fileName"].Text();
            bool useCache = missionData["useCache"].Boolean();
            // Like buildModel, extraction keys its files by requestId.
            string keyPath = missionData["requestId"].Text();

            CreateFolder createFolder = new CreateFolder();
            string[] source = sourceFileName.Split('.');
            string sourceFileExtension = source[source.Length - 1];
            //从云端下载的位置
            string sourceFilePath = getWorkspaceFilePath(createFolder.creatFilePath(config.rootSourceFilePath), keyPath + "." + sourceFileExtension);

            //文件已存在
            if (File.Exists(sourceFilePath))
            {
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 使用本地文件." + System.Environment.NewLine);
            }
            else
            {
                
                try
                {
                    //如果不存在的通过网云下载下来的
                    HttpClientHelper httpClientHelper = new HttpClientHelper(this.config);
                    var path = ossUrl;
                    Task.Run(async () =>
                    {
                        await httpClientHelper.GetAsync(path, sourceFilePath);
                    }).Wait();

                }
                // 下载出错
                catch (Exception e)
                {
                    nowState.errorNum++;
                    equation = new List<Json> { };
                    resultMsg = "下载失败";
                    LogHelper.WriteLog(GetType().Name, ossUrl + ":" + e.Message, null, LogType.Error);
                    writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载失败(" + sourceFilePath + ")" + System.Environment.NewLine);
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.DownloadError;
                }
            }

            FileInfo fileInfo = new FileInfo(sourceFilePath);
            //通过网云下载下来的文件
            if (!fileInfo.Exists)
            {
                nowState.errorNum++;
                equation = new List<Json> { };
                resultMsg = "下载失败";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载失败(" + sourceFilePath + ")" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.DownloadError;
            }
            writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 下载成功(" + sourceFilePath + ")" + System.Environment.NewLine);
            Thread.Sleep(500);

            string requestType = missionData["requestType"].Text();
            //在工作空间里创建输出文件夹
            targetFilePath = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), keyPath + "." + requestType);
            bool isExistCache = false;
            // As in the preview handler, useCache only logs whether a cached output exists.
            if (useCache)
            {
                FileInfo fileInfoCache = new FileInfo(targetFilePath);
                if (fileInfoCache.Exists)
                {
                    isExistCache = true;
                }
                string cacheExist = isExistCache ? "存在目标缓存" : "未找到目标缓存";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + cacheExist + "(" + targetFilePath + ")" + System.Environment.NewLine);
            }
            //打开 零件
            setBuildingState(ModelBuildState.Opening);
            // The document is not null-checked before use; a null doc makes the try below fail,
            // and the doc == null branch after the catch then reports OpenError.
            var doc = openSwFile(sourceFilePath);
            // 提取方程式

            setBuildingState(ModelBuildState.Building);
            try
            {
                ExtractEquation extractEquation = new ExtractEquation(swApp,config, processId, doc);
                // Any source name containing "SLDPRT" in any case, for example "a.sldprt", takes
                // the part route; every other name is treated as an assembly.
                if (sourceFileName.ToUpper().Contains("SLDPRT"))
                {
                    //输出文件位置
                    noEquationsFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), keyPath + ".SLDPRT");

                    //文件名补上后缀名
                    noEquationsFileNameExtension = keyPath + ".SLDPRT";
                    //驱动方程式对象
                    equation = extractEquation.SldprtEquations(doc);

                }
                else
                {
                    //输出文件位置
                    noEquationsFileName = getWorkspaceFilePath(createFolder.creatFilePath(config.rootTargetFilePath), keyPath + ".SLDASM");
                    // The assembly route also needs the local file path, in addition to the open
                    // document.
                    equation = extractEquation.SldasmEquations(doc, sourceFilePath);
                    noEquationsFileNameExtension = keyPath + ".SLDASM";
                }
                // The model is saved after extraction to keyPath plus its type extension in the
                // target folder, and that file is what gets uploaded.
                doc.SaveAs3(noEquationsFileName, 0, 0);
            }
            catch (Exception expDetail)
            {
                //输出文件位置
                noEquationsFileName = "";
                //文件名补上后缀名
                noEquationsFileNameExtension = "";
                //驱动方程式对象
                equation = new List<Json> { };
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 提取方程式错误" + System.Environment.NewLine);
                // A document that did not open is told below; one that did has failed its extraction.
                if (doc != null)
                {
                    nowState.errorNum++;
                    resultMsg = "提取方程式错误";
                    swApp.CloseAllDocuments(false);
                    setNowState(CADBuilderState.Free);
                    watch.Stop();
                    ModelingTime = watch.ElapsedMilliseconds.ToString();
                    return ModelBuildResult.BuildError;
                }
            }
        
            // 如果打开失败，设置返回值，退出
            if (doc == null)
            {
                nowState.errorNum++;
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开失败" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.OpenError;
            }
            writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 打开成功" + System.Environment.NewLine);
            //处理结果,输出文件

            try
            {

                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 输出路径:" + noEquationsFileName + " " + System.Environment.NewLine);
                // The source document is closed by its bare file name, and all documents are then
                // closed before the upload.
                swApp.CloseDoc(fileInfo.Name);
                swApp.CloseAllDocuments(false);
            }
            catch
            {
                nowState.errorNum++;
                resultMsg = "构建失败";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] " + resultMsg + "." + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.BuildError;
            }

            setBuildingState(ModelBuildState.Uploading);
            string uploadResponse = "";
            //上传附件
            try
            {
                HttpClientHelper httpClientHelper = new HttpClientHelper(this.config);
                // The upload runs only when the extraction step set both the local path and the
                // upload name.
                if (noEquationsFileName != "" && noEquationsFileNameExtension != "")
                {
                    Task.Run(async () =>
                    {
                        uploadResponse = await httpClientHelper.PostAsync(noEquationsFileName, noEquationsFileNameExtension);
                    }).Wait();
                    FileResModel fileResModel =
                        JsonConvert.DeserializeObject<FileResModel>(uploadResponse);
                    // The first URL of the response is the address of the re-saved model, reported
                    // as noEquationUrl.
                    noEquationUrl = fileResModel.data.fileUrl[0];

                }
            }
            catch (Exception ex)
            {
                nowState.errorNum++;
                resultMsg = "上传失败";
                writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传失败" + System.Environment.NewLine);
                setNowState(CADBuilderState.Free);
                watch.Stop();
                ModelingTime = watch.ElapsedMilliseconds.ToString();
                return ModelBuildResult.UploadError;
            }

            // Success is reached only after the upload block, so the counters and callbacks below
            // run once per completed extraction.
            writeLog("[" + DateTime.Now.ToString("HH:mm:ss:fff") + "] 上传成功(" + noEquationUrl + ")" + System.Environment.NewLine);
            nowState.finishNum++;
            setBuildingState(ModelBuildState.Finished);
            setNowState(CADBuilderState.Free);
            //完成执行的方法
            endRunBuildingProcessEvents?.Invoke(missionData);
            watch.Stop();
            ModelingTime = watch.ElapsedMilliseconds.ToString();
            return ModelBuildResult.Success;

        }

        /// <summary>
        /// 拼接工作空间内的文件路径，文件名不能包含目录
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        private static string getWorkspaceFilePath(string folder, string fileName)
        {
            // Rejects names that contain a character invalid in a file name, path separators
            // included, and names made only of dots or empty. For example "r1.glb" passes, while
            // "a/b.step", ".." and "" throw.
            if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || fileName.Trim('.').Length == 0)
            {
                throw new ArgumentException("无效的文件名: " + fileName);
            }
            // A backslash is always added, so a folder that already ends in one yields a doubled
            // separator.
            return folder + "\\" + fileName;
        }

        /// <summary>
        /// 获取构造中的日志
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private string getBuildInfoLog(JsonObject data)
        {
            string mLog = "";
            mLog = mLog + System.Environment.NewLine;
            // The job number is totalNum + 1 because callers build this header before
            // incrementing; with 4 earlier jobs it prints "5.".
            mLog += $"{(nowState.totalNum + 1)}.";

            mLog += ("=======" + DateTime.Now.ToString("HH:mm:ss:fff") + " " + System.Environment.NewLine);
            mLog += ("Type: " + data["type"].Text() + " " + System.Environment.NewLine);
            mLog += ("RequestKey: " + data["requestKey"].Text() + " " + System.Environment.NewLine);
            mLog += ("RequestType: " + data["requestType"].Text() + " " + System.Environment.NewLine);
            mLog += ("SourceFilePath: " + data["sourceFilePath"].Text() + " " + System.Environment.NewLine);
            mLog += ("SourceFileGroupName: " + data["sourceFileGroupName"].Text() + " " + System.Environment.NewLine);
            mLog += ("TargetFileGroupName: " + data["targetFileGroupName"].Text() + " " + System.Environment.NewLine);
            // UseCache is printed through Text(), the same as the string fields.
            mLog += ("UseCache: " + data["useCache"].Text() + " " + System.Environment.NewLine);


            return mLog;
        }

        /// <summary>
        /// 设置是否繁忙
        /// </summary>
        /// <param name="state"></param>
        private void setNowState(CADBuilderState state)
        {
            // The state is stored before listeners are told, and this is passed along so one
            // listener can tell several masters apart; callbacks run on the calling thread, which
            // for Ready is the timer thread.
            nowState.state = state;
            stateChangeEvents?.Invoke(state, this);
        }
        //建模细节状态
        private void setBuildingState(ModelBuildState state)
        {
            // Same pattern as setNowState, for the fine-grained stage of a job.
            nowState.buildingState = state;
            buildingStateChangeEvents?.Invoke(state, this);
        }

        /// <summary>
        /// 结束任务
        /// </summary>
        public void stop()
        {
            // pause runs first, so listeners see Pause and then Stop.
            pause();
            setNowState(CADBuilderState.Stop);
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public void pause()
        {
            stepRunMark = false;
            setNowState(CADBuilderState.Pause);
        }

        /// <summary>
        /// 恢复状态
        /// </summary>
        public void run()
        {
            stepRunMark = false;
            setNowState(CADBuilderState.Running);
        }

        /// <summary>
        /// 请求批量建模资源
        /// </summary>
        /// <returns>请求是否成功</returns>
        public bool requestLockSwApp()
        {
            // Succeeds only from Free or Ready. The move to RequestLock makes IsFree false, so a
            // second request fails until a runBuild finishes and sets Free.
            if (this.IsFree())
            {
                setNowState(CADBuilderState.RequestLock);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 主线程同步建模的运行状态
        /// </summary>
        /// <param name="msg"></param>
        private void writeLog(string msg)
        {
            // Log lines go only to registered callbacks; with none registered the text is dropped.
            builderAddLogEvents?.Invoke(msg);
        }

        /// <summary>
        /// 获取当前SWexe状态
        /// </summary>
        /// <returns></returns>
        public bool IsFree()
        {
            // Ready (just attached) and Free (finished a job) both count as available; every other
            // state, including Launch and RequestLock, is busy.
            return this.nowState.state == CADBuilderState.Free ||
                   this.nowState.state == CADBuilderState.Ready;
        }
        /// <summary>
        /// 获取当前进程状态
        /// </summary>
        /// <returns></returns>
        public CADBuilderStateData getState()
        {
            // Returns a copy of the state struct, so changes to the result do not reach this
            // instance.
            return nowState;
        }

        /// <summary>
        /// 推出Solidworks软件
        /// </summary>
        public void exitSwApp()
        {
            // The null check and the reset make repeated calls do nothing after the first exit.
            if (swApp != null)
            {
                swApp.CloseAllDocuments(false);
                swApp.ExitApp();
                swApp = null;
            }
        }
        /// <summary>
        /// Native ole32 entry used by both ROT scans to obtain a bind context.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CreateBindCtx(int reserved, out IBindCtx ppbc);

        /// <summary>
        /// Liveness probe: any exception from a GetImportFileData call on the session is taken to
        /// mean SolidWorks is gone, and the result of a restart is returned; otherwise true.
        /// </summary>
        public bool existSW()
        {

            try
            {
                ImportStepData importData = (ImportStepData)swApp.GetImportFileData("C:\\Users\\win\\Desktop\\用于打开测试.SLDPRT");
               
            }
            catch (Exception ex)
            {
                return openSW();
            }
            return true;
        }
        /// <summary>
        /// 杀死软件
        /// </summary>
        public void killSW()
        {
            // GetProcessById throws when no process has that id; the exception is caught and
            // logged, so killing an already-dead process is harmless.
            try
            {
                Process process = Process.GetProcessById(processId);  //根据进程ID获取进程  
               
                if (process != null)
                {
                    process.Kill();   //杀死进程  
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message+" 进程不存在: "+ processId);
                LogHelper.WriteLog(GetType().Name, ex.Message + " 进程不存在: " + processId, null, LogType.Error);
            }          
        }
        /// <summary>
        /// 打开软件
        /// </summary>
        public bool openSW()
        {
            // Restart wrapper: true when initRestar completes, false with a logged message when it
            // throws.
            try
            {
               
              initRestar();
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(GetType().Name, ex.Message, null, LogType.Error);
                return false;
            }
            return true;

        }
        /// <summary>
        /// Attempt counter for openFileTest; it is never reset, so it limits attempts over the
        /// object's whole lifetime.
        /// </summary>
        int openFileTestCount = 0;
        /// <summary>
        /// Retries the probe call recursively with a 5 s pause after each failure and stops at the
        /// first success. Because the counter must stay below 12, at most 11 attempts ever run,
        /// counted across all calls.
        /// </summary>
        public void openFileTest()
        {
            openFileTestCount++;
            if (openFileTestCount < 12) {
                try
                {
                    ImportStepData importData = (ImportStepData)swApp.GetImportFileData("C:\\Users\\win\\Desktop\\用于打开测试.SLDPRT");
                    
                }
                catch (Exception ex)
                {
                    Thread.Sleep(5000);
                    this.openFileTest();
                }                
            }
        }
        /// <summary>
        /// 重启
        /// </summary>
        public void initRestar()
        {
            //运行solidwork 然后返回进程的进程信息
            var process = Process.Start(this.config.solidworksAppExePath, "-r");

            Thread.Sleep(30000);
            // 拿到进程编号
            this.processId = process.Id;
            IRunningObjectTable runObjTable = null;
            IEnumMoniker enumMoniker = null;
            IBindCtx bindCtx = null;
            object runningObject = null;
            string displayName = "SolidWorks_PID_" + Convert.ToString(processId);
            try
            {
                SwMaster.CreateBindCtx(0, out bindCtx);
                bindCtx.GetRunningObjectTable(out runObjTable);
                runObjTable.EnumRunning(out enumMoniker);
                enumMoniker.Reset();
                IntPtr fetched = new IntPtr(0);
                IMoniker[] monikers = new IMoniker[1];
                string monikerName = null;
                while (enumMoniker.Next(1, monikers, fetched) == 0)
                {
                    monikers[0].GetDisplayName(bindCtx, null, out monikerName);
                    if (monikerName == displayName)
                    {
                        runObjTable.GetObject(monikers[0], out runningObject);
                        // Only swApp is replaced here; the state is left as it was, since callers
                        // are already mid-job.
                        swApp = (SldWorks)runningObject;
                    }
                }
            }
            finally
            {

                if (runObjTable != null)
                {
                    Marshal.ReleaseComObject(runObjTable);
                }
                if (enumMoniker != null)
                {
                    Marshal.ReleaseComObject(enumMoniker);
                }
                if (bindCtx != null)
                {
                    Marshal.ReleaseComObject(bindCtx);
                }

            }
          
        }
        /// <summary>
        /// 强杀超时机制
        /// </summary>
        /// <param name="localfilePath"></param>
        /// <param name="timeoutMilliseconds"></param>
        /// <returns></returns>
        public ModelDoc2 CallWithTimeout(string localfilePath,int timeoutMilliseconds)
        {
            ModelDoc2 swDoc = null;
            Thread threadToKill = null;
            Action wrappedAction = () =>
            {
                threadToKill = Thread.CurrentThread;
                swDoc= openSwFile(localfilePath);
            };
            IAsyncResult result = wrappedAction.BeginInvoke(null, null);
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                return swDoc;
            }
            else
            {
                // On timeout, SolidWorks is killed and restarted with waits of 5 s, 30 s and 5 s,
                // about 40 s in all, before the abandoned call is awaited.
                Thread.Sleep(5000);
                this.killSW();
                Thread.Sleep(30000);
                this.openSW();
                Thread.Sleep(5000);
                // EndInvoke blocks until the abandoned open returns and rethrows any exception it
                // raised, which buildModel reports as errCode 20001; otherwise null is returned.
                wrappedAction.EndInvoke(result);
                return null;
            }
        }

        /// <summary>
        /// Runs OutputSTPSTEP under the same timeout and restart pattern and returns its message.
        /// After a timeout it returns a fixed error text, and buildModel treats any non-empty text
        /// as failure.
        /// </summary>
        public string SaveSTPSTEPCallWithTimeout(string targetFileName,ModelDoc2 swDoc, int timeoutMilliseconds)
        {
            Thread threadToKill = null;
            string outputFileMsg = "";
            OutputFile output = new OutputFile(swApp, swDoc, targetFileName, processId, config);
            Action wrappedAction = () =>
            {
                threadToKill = Thread.CurrentThread;
                outputFileMsg = output.OutputSTPSTEP();
            };
            IAsyncResult result = wrappedAction.BeginInvoke(null, null);
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                return outputFileMsg;
            }
            else
            {
                Thread.Sleep(5000);
                this.killSW();
                Thread.Sleep(30000);
                this.openSW();
                Thread.Sleep(5000);
                // An exception rethrown here leaves the method and is reported by buildModel's
                // output catch as errCode 40001.
                wrappedAction.EndInvoke(result);
                return "建模异常(errCode:40004)";
            }
        }


        /// <summary>
        /// Same timeout and restart pattern for GLB output. OutputGLB is given the STEP and STL
        /// paths, and a timeout yields a fixed error text.
        /// </summary>
        public string SaveGLBCallWithTimeout(string targetFileName,string stepFileName,string stlFileName, ModelDoc2 swDoc, int timeoutMilliseconds)
        {
            Thread threadToKill = null;
            string outputFileMsg = "";
            OutputFile output = new OutputFile(swApp, swDoc, targetFileName, processId, config);
            Action wrappedAction = () =>
            {
                threadToKill = Thread.CurrentThread;
                outputFileMsg = output.OutputGLB(stepFileName,stlFileName);
            };
            IAsyncResult result = wrappedAction.BeginInvoke(null, null);
            if (result.AsyncWaitHandle.WaitOne(timeoutMilliseconds))
            {
                return outputFileMsg;
            }
            else
            {
                Thread.Sleep(5000);
                this.killSW();
                Thread.Sleep(30000);
                this.openSW();
                Thread.Sleep(5000);
                wrappedAction.EndInvoke(result);
                return "建模异常(errCode:40003)";
            }
        }


    }
}
