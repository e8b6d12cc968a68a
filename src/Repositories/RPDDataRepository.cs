/*
 * Calls a database table-valued function to get debit and credit balances per PD marker for a
 * year, then maps the raw rows to DTOs with AutoMapper.
 */
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class RPDDataRepository : IRPDDataRepository
    {
        private readonly IMapper _mapper;
        public RPDDataRepository(IFactory<IMapper> mapperFactory)
        {
            _mapper = mapperFactory.Get();
        }

        public IEnumerable<MarkerBalanceDTO> GetBalancesForPDMarkers(int yearId, bool withBuffer)
        {
            using FkApiDbContext context = new FkApiDbContext();

            SqlParameter[] parameters = new SqlParameter[]
                {
                    new SqlParameter("@rokId", SqlDbType.Int) {Value = yearId },
                    new SqlParameter("@includeBuffer", SqlDbType.SmallInt) {Value = withBuffer ? 1 : 0}
                };
            // The selected columns are matched to MarkerBalance properties by name, and ToList
            // runs the query before the context is disposed.
            var balances = context.Database.SqlQuery<MarkerBalance>("SELECT ZnacznikPd, SaldoWn, SaldoMa FROM [FK].[fk_GetBalancesForPDMarkers](@rokId, @includeBuffer)", parameters).ToList();

            return _mapper.Map<IEnumerable<MarkerBalanceDTO>>(balances);
        }
    }
}
