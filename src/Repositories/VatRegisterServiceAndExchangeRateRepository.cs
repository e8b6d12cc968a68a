/*
 * Reads and inserts service and exchange-rate entries attached to a VAT document. Reads filter by
 * year and document id without tracking and project to DTOs through the AutoMapper configuration
 * taken from the injected factory. Inserts call a stored procedure with parameters built from the
 * DTO. Each call uses its own short-lived context.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using AutoMapper;
using System;
using System.Linq;
using AutoMapper.QueryableExtensions;
using System.Data.SqlClient;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class VatRegisterServiceAndExchangeRateRepository : IVatRegisterServiceAndExchangeRateRepository
    {
        private readonly IMapper _mapper;

        public VatRegisterServiceAndExchangeRateRepository(IFactory<IMapper> mapperFactory)
        {
            _mapper = mapperFactory.Get();
        }

        public System.Collections.Generic.IList<VatRegisterServiceAndExchangeRateDTO> ReadVatRegisterServicesAndExchangeRates(DocumentDTO documentsDTO)
        {
            // The null-conditional on the set makes the method return null rather than a list if
            // the context exposes no such set; otherwise ToList runs the query inside the using
            // block.
            using (FkApiDbContext fkApiDbContext = new FkApiDbContext())
                return fkApiDbContext.VatRegisterServicesAndExchangeRates?.AsNoTracking().Where(d => d.RokId == documentsDTO.YearId && d.DokId == documentsDTO.Id).ProjectTo<VatRegisterServiceAndExchangeRateDTO>(_mapper.ConfigurationProvider).ToList();
        }
        public void CreateVatRegisterServiceAndExchangeRate(VatRegisterServiceAndExchangeRateDTO vatRegisterServiceAndExchangeRateDTO)
        {
            // Placeholders are bound by position, so their order must follow the procedure's
            // parameters; nothing is read back, so the caller gets no id for the inserted row.
            var sqlCommand = "EXEC [FK].[fk_uslugi_INSERT] @RokId, @DokId, @ExtId, @TypExt, @Nazwa, @Wartosc, @Data, @TypKursu";

            var sqlParameters = CreateSqlParametersForInsert(vatRegisterServiceAndExchangeRateDTO);
            using (FkApiDbContext fkApiDbContext = new FkApiDbContext())
                fkApiDbContext.Database.ExecuteSqlCommand(sqlCommand, sqlParameters);
        }
        #region private
        private SqlParameter[] CreateSqlParametersForInsert(VatRegisterServiceAndExchangeRateDTO vatRegisterServiceAndExchangeRateDTO)
        {
            // Null ExtId, Name and Date are sent as DBNull.Value so the parameters count as
            // supplied; ExchangeRateType is cast to byte, so the parameter carries a byte-sized
            // number rather than the enum value.
            return new SqlParameter[]
             {
                new SqlParameter("@RokId", vatRegisterServiceAndExchangeRateDTO.YearId),
                new SqlParameter("@DokId", vatRegisterServiceAndExchangeRateDTO.DocumentId),
                new SqlParameter("@ExtId", vatRegisterServiceAndExchangeRateDTO.ExtId.HasValue ? vatRegisterServiceAndExchangeRateDTO.ExtId : (object)DBNull.Value),
                new SqlParameter("@TypExt", vatRegisterServiceAndExchangeRateDTO.ExtType),
                new SqlParameter("@Nazwa", vatRegisterServiceAndExchangeRateDTO.Name != null ? vatRegisterServiceAndExchangeRateDTO.Name: (object)DBNull.Value),
                new SqlParameter("@Wartosc", vatRegisterServiceAndExchangeRateDTO.Value),
                new SqlParameter("@Data", vatRegisterServiceAndExchangeRateDTO.Date.HasValue ? vatRegisterServiceAndExchangeRateDTO.Date : (object)DBNull.Value),
                new SqlParameter("@TypKursu", (byte)vatRegisterServiceAndExchangeRateDTO.ExchangeRateType)
             };
        }

        #endregion
    }
}
