/*
 * Reads and updates telemetry tasks through FkApiDbContext, with each method opening and disposing
 * its own context. GetActive picks the tasks that are due, and Update records a run for a set of
 * ids. Lists come back ordered by TelemetryTrackName.
 */
using System.Collections.Generic;
using System.Data.Entity.SqlServer;
using System.Linq;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories.Telemetry;
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.Telemetry
{
    public class TelemetryTasksRepository : ITelemetryTasksRepository
    {
        public TelemetryTasksRepository()
        {
        }

        public TelemetryTaskDTO GetById(int id)
        {
            using (var ctx = new FkApiDbContext())
            {
                // Returns null when no task has the given id.
                return ctx.TelemetryTasks.FirstOrDefault(x => x.Id == id);
            }
        }


        public IList<TelemetryTaskDTO> GetActive()
        {
            using (var ctx = new FkApiDbContext())
            {
                var today = DateTime.Now;

                // A task is due if it has never run, or if at least ExecutionIntervalDays day
                // boundaries have passed since ExecutionDate; a task last run on the 1st with
                // interval 7 is due from the 8th, whatever the time of day.
                return ctx.TelemetryTasks.Where(x =>
                    x.ExecutionDate == null || 
                    SqlFunctions.DateDiff("day", x.ExecutionDate, today) >= x.ExecutionIntervalDays
                    ).OrderBy(x => x.TelemetryTrackName).ToList();
            }
        }

        public IList<TelemetryTaskDTO> GetAll()
        {
            using (var ctx = new FkApiDbContext())
            {
                return ctx.TelemetryTasks.OrderBy(x => x.TelemetryTrackName).ToList();
            }
        }

        /// <summary>
        /// Ids with no matching task are skipped, and all changes are saved together by the single
        /// SaveChanges call at the end.
        /// </summary>
        public void Update(IList<int> ids, DateTime executionDate)
        {
            using (var ctx = new FkApiDbContext())
            {
                foreach (var id in ids)
                {
                    var task = ctx.TelemetryTasks.FirstOrDefault(x => x.Id == id);
                    if (task != null)
                    {
                        // Counts one more run and stamps the given date, which makes the task not
                        // due again until its interval has passed.
                        task.ExecutionCount = task.ExecutionCount + 1;
                        task.ExecutionDate = executionDate;
                    }
                }

                ctx.SaveChanges();
            }
        }
    }
}
