/*
 * Produces telemetry data in two ways. ReadTaskData runs the SQL text carried by telemetry tasks
 * and turns the result columns into name/value pairs.
 * GetDocumentsTransactionKindsCountFromLast12MonthsFiltered sums document counts per register type
 * over the last twelve months. For SQL tasks, ReadTaskData hands off to ReadSqlTaskData, which
 * opens its own context and connection and builds the command through CreateCommand. The 12-month
 * summary gets its grouped counts from the injected register-type count repository and labels them
 * with the reporting-period range they cover.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using PrilaDex.Common.Interfaces.CardIndex;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Repositories.Telemetry;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class TelemetryDataRepository : ITelemetryDataRepository
    {
        private readonly IDocumentGroupByRegisterTypeCountRepository _documentGroupByRegisterTypeCountRepository;
        private readonly ICardIndexViewSelector _cardIndexViewSelector;
        private readonly IWorkParametersRepository _workParametersRepository;

        public TelemetryDataRepository(ICardIndexViewSelector cardIndexViewSelector,
                                       IWorkParametersRepository workParametersRepository,
                                       IDocumentGroupByRegisterTypeCountRepository documentGroupByRegisterTypeCountRepository)
        {
            _cardIndexViewSelector = cardIndexViewSelector;
            _workParametersRepository = workParametersRepository;
            _documentGroupByRegisterTypeCountRepository = documentGroupByRegisterTypeCountRepository;
        }

        private const string SQLTaskType = "SQL";

        private static DbCommand CreateCommand(TelemetryTaskDTO task, FkApiDbContext context)
        {
            DbCommand command = context.Database.Connection.CreateCommand();

            command.CommandText = task.TaskData;

            var idParameter = "@Id";

            if (task.TaskData.Contains(idParameter))
            {
                var idParam = command.CreateParameter();

                idParam.ParameterName = idParameter;
                idParam.DbType = DbType.Int32;
                idParam.Value = task.Id;

                command.Parameters.Add(idParam);
            }

            var executionDateParameter = "@ExecutionDate";

            if (task.TaskData.Contains(executionDateParameter))
            {
                var executionDateParam = command.CreateParameter();

                executionDateParam.ParameterName = executionDateParameter;
                executionDateParam.DbType = DbType.DateTime;

                // A missing execution date is sent as DBNull.Value, which ADO.NET passes to the
                // query as SQL NULL.
                if (task.ExecutionDate.HasValue)
                {
                    executionDateParam.Value = task.ExecutionDate;
                }
                else
                {
                    executionDateParam.Value = DBNull.Value;
                }

                command.Parameters.Add(executionDateParam);
            }

            return command;
        }

        /// <summary>
        /// Treats each pair of columns as a name and a value: column 0 names column 1, column 2
        /// names column 3, and so on. For example, a row ("Users", "5", "Mode", "A") yields Users=5
        /// and Mode=A. With an odd column count the last column is skipped. A name repeated in a
        /// later row overwrites the earlier value. SQL NULL values come back as DBNull, whose
        /// ToString gives an empty string.
        /// </summary>
        private Dictionary<string, string> ReadSqlTaskData(TelemetryTaskDTO task)
        {
            using (FkApiDbContext context = new FkApiDbContext())
            {
                Dictionary<string, string> result = new Dictionary<string, string>();

                using (DbCommand command = CreateCommand(task, context))
                {
                    // The command uses the context's underlying connection, which EF has not
                    // opened, so it is opened here before the reader runs.
                    command.Connection.Open();

                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                if (i % 2 == 1)
                                {
                                    string name = reader[i - 1]?.ToString();
                                    result[name] = reader[i]?.ToString();
                                }
                            }
                        }
                    }

                    // The connection is closed inside the context's using block, before the
                    // context is disposed.
                    command.Connection.Close();
                }

                return result;
            }
        }

        /// <summary>
        /// The window runs from midnight twelve months before today up to today's date. Purchase
        /// and Sale start at zero, so both keys are always present.
        /// </summary>
        public DocumentTransactionKindCountDTO GetDocumentsTransactionKindsCountFromLast12MonthsFiltered()
        {
            DateTime today = DateTime.Now.Date;
            DateTime oneYearEarlier = today.AddMonths(-12);

            Dictionary<RegisterType, int> counts = new Dictionary<RegisterType, int>
            {
                { RegisterType.Purchase, 0 },
                { RegisterType.Sale, 0 }
            };

            Dictionary<string, string> period = new Dictionary<string, string>
            {
                {"Period", "---"}
            };

            IList<DocumentGroupByRegisterTypeCountDTO> documentsTypes = _documentGroupByRegisterTypeCountRepository.ReadDocumentsTypesCount(oneYearEarlier, today);

            // If no rows come back, the period label stays "---" and both counts stay zero.
            if (documentsTypes.Count == 0)
            {
                return new DocumentTransactionKindCountDTO(period, counts);
            }

            DateTime minDate = documentsTypes.Min(x => x.ReportingPeriod);
            DateTime maxDate = documentsTypes.Max(x => x.ReportingPeriod);

            // The preset zeros stay for a register type with no documents.
            foreach (var group in documentsTypes.GroupBy(q => q.RegisterType))
            {
                // The sum covers every reporting period in the window. A register type other than
                // Purchase or Sale gets its own new entry through the indexer.
                counts[group.Key] = group.Sum(w => w.Count);
            }

            // The label puts the newest reporting month first and the oldest last, each formatted
            // as MM.yyyy.
            period = new Dictionary<string, string>
            {
                {"Period", $"{maxDate:MM.yyyy} - {minDate:MM.yyyy}"}
            };

            return new DocumentTransactionKindCountDTO(period, counts);
        }

        public Dictionary<string, string> ReadTaskData(TelemetryTaskDTO task)
        {
            // The task type is compared as an exact, case-sensitive string. Any task type other
            // than "SQL" returns null rather than an empty dictionary.
            if (task.TaskType == SQLTaskType)
            {
                return ReadSqlTaskData(task);
            }

            return null;
        }
    }
}
