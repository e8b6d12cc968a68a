/*
 * Holds one telemetry task: its names, type and data, its interval in days, and when and how often
 * it ran.
 */
using System;

namespace PrilaDex.FK.Api.Interfaces.DTO
{
    /// <summary>
    /// Telemetry task stored in FK.TelemetryTasks.
    /// </summary>
    public class TelemetryTaskDTO
    {
        public int Id { get; set; }
        public string TaskName { get; set; }
        public string TelemetryTrackName { get; set; }
        public int ExecutionIntervalDays { get; set; }
        public string TaskType { get; set; }
        public string TaskData { get; set; }
        /// <summary>
        /// Null while no execution date is set.
        /// </summary>
        public DateTime? ExecutionDate { get; set; }
        public int ExecutionCount { get; set; }
    }
}
