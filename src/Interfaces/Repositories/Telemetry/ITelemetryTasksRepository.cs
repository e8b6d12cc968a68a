/*
 * Declares reads of tasks by id, the active ones or all of them, and one update that takes a list
 * of task ids with a single execution date.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories.Telemetry
{
    /// <summary>
    /// Telemetry tasks and their runs.
    /// </summary>
    public interface ITelemetryTasksRepository
    {
        TelemetryTaskDTO GetById(int id);

        IList<TelemetryTaskDTO> GetActive();

        IList<TelemetryTaskDTO> GetAll();

        void Update(IList<int> ids, DateTime executionDate);
    }
}
