/*
 * Shared types for the CAD builder service: builder lifecycle states, the stage and outcome of one
 * model build, a status snapshot, a configuration record, and the delegate signatures that report
 * state changes, log lines and mission start and end.
 */
using System;

namespace AlnoTo
{
    public enum CADBuilderState
    {
        /// <summary>
        /// 启动中
        /// </summary>
        Launch,
        /// <summary>
        /// 初始化中
        /// </summary>
        Init,
        /// <summary>
        /// 准备就绪
        /// </summary>
        Ready,
        /// <summary>
        /// 请求锁
        /// </summary>
        RequestLock,
        /// <summary>
        /// 运行中
        /// </summary>
        Running,
        /// <summary>
        /// 暂停中
        /// </summary>
        Pause,
        /// <summary>
        /// 停止中
        /// </summary>
        Stop,
        /// <summary>
        /// 空闲
        /// </summary>
        Free,
        /// <summary>
        /// 错误
        /// </summary>
        Error
    }

    /// <summary>
    /// Stages of a single model build, listed in the order download, open, build, upload, finished.
    /// </summary>
    public enum ModelBuildState {
        Waiting,
        Downloading,
        Opening,
        Building,
        Uploading,
        Finished
    }

    /// <summary>
    /// Outcome of a build: one error kind per stage, plus Warning and Success.
    /// </summary>
    public enum ModelBuildResult
    {
        DownloadError,
        OpenError,
        BuildError,
        UploadError,
        Warning,
        Success
    }

    /// <summary>
    /// Status snapshot that pairs the builder's lifecycle state with the current model's build
    /// stage and running counters for total, finished and failed models.
    /// </summary>
    public struct CADBuilderStateData
    {
        public CADBuilderState state;
        public ModelBuildState buildingState;
        public DateTime startTime;
        public int totalNum;
        public int finishNum;
        public int errorNum;
        public bool cadShow;
    }

    /// <summary>
    /// Every setting is held as a string, including ones such as sleepTime and maxAssemblyProcess,
    /// so whoever reads them must parse and validate the values.
    /// </summary>
    public struct CADBuilderConfig
    {
        public string solidworksAppExePath;
        public string matLibPath;
        public string DrawingPath;
        public string rootSourceFilePath;
        public string rootTargetFilePath;
        public string preSubModelPath;
        public string businessKey;
        public string httpClientUrl;
        public string sleepTime;
        public string CurrentMemory;
        public string occ;
        public string SWedition;
        public string modelingServerSign;
        public string maxAssemblyProcess;
    }

    /// <summary>
    /// These callbacks pass the SwMaster instance along with the new state, so one handler can
    /// serve several builders.
    /// </summary>
    public delegate void CADBuilderStateChangeCallback(CADBuilderState state, SwMaster builder);
    public delegate void CADBuilderAddLogEventCallback(string str);
    public delegate void BuildingStateChangeCallback (ModelBuildState state, SwMaster builder);


    /// <summary>
    /// 任务开始执行事件
    /// </summary>
    public delegate void StartRunBuildingProcess(Auto3dBuilderServer.tools.JsonObject missionData);
    /// <summary>
    /// 任务执行结束
    /// </summary>
    public delegate void EndRunBuildingProcess(Auto3dBuilderServer.tools.JsonObject missionData);
}
