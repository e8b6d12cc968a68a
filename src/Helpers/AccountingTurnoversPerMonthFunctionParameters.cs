/*
 * Builds the thirteen ObjectParameters for a per-month turnover SQL call, in a fixed order. They
 * are the current year id, the period bounds, the raw currency text, three flags as 1 or 0, and
 * six integer account positions. Initialize must run before GetSqlFunctionParameters, which
 * returns null until then.
 */
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Linq;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Helpers
{
    public class AccountingTurnoversPerMonthFunctionParameters : IAccountingTurnoversPerMonthFunctionParameters
    {
        private object[] parameters;
        private IDateProvider dateProvider;
        /// <summary>
        /// The number of positions the SQL call takes; resultPositions is cut or padded to exactly
        /// this many.
        /// </summary>
        private const int maxAccountPositions = 6;

        public AccountingTurnoversPerMonthFunctionParameters(IDateProvider dateProvider)
        {
            this.dateProvider = dateProvider;
        }

        /// <summary>
        /// The account string is split on '-'. The first six positions keep their places; one that
        /// does not parse as an integer (a wildcard) gives 0 there, as an unfilled one does.
        /// </summary>
        public void Initialize(AccountingTurnoverPerMonthParameters accountingTurnoverPerMonthParameters)
        {
            // Account.Value must not be null, since Split is called on it directly.
            List<string> accountPositions = accountingTurnoverPerMonthParameters.Account.Value.Split('-').ToList();
            List<int> resultPositions = new List<int>();

            for (int i = 0; i < accountPositions.Count; i++)
            {
                // Segments past the sixth are skipped, so "201-1-2-3-4-5-6" gives 201, 1, 2, 3, 4,
                // 5.
                if (i < maxAccountPositions)
                {
                    // Leading zeros vanish in the parse: "007" gives 7, while "20*" gives 0.
                    resultPositions.Add(int.TryParse(accountPositions[i], out int position) ? position : 0);
                }
            }

            // Padding keeps indexes 0 to 5 valid below: "201-3" gives 201, 3, 0, 0, 0, 0.
            while (resultPositions.Count < maxAccountPositions)
            {
                resultPositions.Add(0);
            }

            // yearId comes from the date provider, not the request, and currency is the request
            // text passed unparsed. periodTo is the last day of PeriodTo's month as a date, so
            // 2024-02-10 gives 2024-02-29.
            this.parameters = new object[]
            {
                new ObjectParameter("yearId", dateProvider.GetCurrentYearId()),
                new ObjectParameter("periodFrom", accountingTurnoverPerMonthParameters.PeriodFrom.Value.ToString("yyyy-MM-dd")),
                new ObjectParameter("periodTo", accountingTurnoverPerMonthParameters.PeriodTo.Value.AddDays(1 - accountingTurnoverPerMonthParameters.PeriodTo.Value.Day).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd")),
                new ObjectParameter("currency", accountingTurnoverPerMonthParameters.EXTCurrency.Value),
                new ObjectParameter("buffer", accountingTurnoverPerMonthParameters.Buffer.Value ? 1 : 0),
                new ObjectParameter("includeBO", accountingTurnoverPerMonthParameters.IncludeBO.Value ? 1 : 0),
                new ObjectParameter("yearEndTransfer", accountingTurnoverPerMonthParameters.YearEndTransfer.Value ? 1 : 0),
                new ObjectParameter("position0", resultPositions[0]),
                new ObjectParameter("position1", resultPositions[1]),
                new ObjectParameter("position2", resultPositions[2]),
                new ObjectParameter("position3", resultPositions[3]),
                new ObjectParameter("position4", resultPositions[4]),
                new ObjectParameter("position5", resultPositions[5])
            };
        }

        /// <summary>
        /// Returns the array stored by the last Initialize call, not a copy.
        /// </summary>
        public object[] GetSqlFunctionParameters()
        {
            return this.parameters;
        }
    }
}
