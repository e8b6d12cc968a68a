/*
 * Builds the parameters for a SQL function call scoped to the current year, asking the injected
 * date provider for the year id each time parameters are requested.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure.Interception;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class OpeningTurnoversCardIndexRepository : IOpeningTurnoversCardIndexRepository
    {
        private readonly IDateProvider _dateProvider;

        public OpeningTurnoversCardIndexRepository(IDateProvider dateProvider)
        {
            _dateProvider = dateProvider;
        }

        public object[] GetSqlFunctionParameters()
        {
            // Exposes the typed parameters as a plain object array holding a single entry named
            // yearId.
            return this.GetSqlFunctionObjectParameters()?.ToArray();
        }

        protected List<ObjectParameter> GetSqlFunctionObjectParameters()
        {
            return new List<ObjectParameter>
            {
                new ObjectParameter("yearId", _dateProvider.GetCurrentYearId())
            };
        }
    }
}
