using System;
using lannoLio;

namespace InsanityService
{
    /// <summary>
    /// What the service knows of itself and its workers; ServiceStatusClass hands it out over IPC.
    /// </summary>
    public static class ServiceStatusData
    {
        public static DateTime TimeStarted;
        public static string LogPos = "";
        public static string ServiceVer = "";
        /// <summary>
        /// This starts as an empty array, not null, so GetWorkers and OnStop can loop before
        /// OnStart fills it.
        /// </summary>
        public static InsanityWorker[] Workers = new InsanityWorker[0];
        public static string CurrentStatusOfService = "";
        public static DateTime LastStatusChangeOfService;
        public static DateTime LastConfigOfService;
    }

    /// <summary>
    /// Serializable, so clients get a copy. ServiceStatusClass is a MarshalByRefObject, so each
    /// call on it goes back to the service.
    /// </summary>
    [Serializable]
    public class WorkerStatus
    {
        public string Alias;
        public string CurrentStatus;
        public TimeSpan NextBackupTime;
    }

    /// <summary>
    /// Registered by Service1 at ipc://InsanityIPC/InsanityServiceStatusClass.
    /// </summary>
    public class ServiceStatusClass : MarshalByRefObject
    {
        public DateTime TimeStarted { get { return ServiceStatusData.TimeStarted; } }
        public string LogPos { get { return ServiceStatusData.LogPos; } }
        public string ServiceVer { get { return ServiceStatusData.ServiceVer; } }
        public string CurrentStatusOfService { get { return ServiceStatusData.CurrentStatusOfService; } }
        public DateTime LastStatusChangeOfService { get { return ServiceStatusData.LastStatusChangeOfService; } }
        public DateTime LastConfigOfService { get { return ServiceStatusData.LastConfigOfService; } }

        public WorkerStatus[] GetWorkers()
        {
            // The reference is read once, so a replaced array cannot change the length partway
            // through the loop.
            InsanityWorker[] Workers = ServiceStatusData.Workers;
            WorkerStatus[] Result = new WorkerStatus[Workers.Length];
            for (int i = 0; i < Workers.Length; i++)
                Result[i] = new WorkerStatus
                {
                    Alias = Workers[i].Alias,
                    CurrentStatus = Workers[i].CurrentStatus,
                    // A worker without backup times never started and has no next time.
                    NextBackupTime = Workers[i].IsRunning ? Workers[i].NextBackupTime : TimeSpan.Zero
                };
            return Result;
        }
    }
}
