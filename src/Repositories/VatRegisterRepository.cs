/*
 * Reads and inserts VAT register entries tied to an accounting document. Reads filter the
 * VatRegisters set by the document's year and id, without change tracking. They project the rows
 * to DTOs through the AutoMapper configuration obtained once in the constructor. Inserts go
 * through a stored procedure: the DTO becomes an array of named SqlParameter objects, the
 * procedure runs, and its return value is read back from the @id output parameter as the new
 * entry's id. Every public method opens and disposes its own context, so no database state is kept
 * between calls.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using AutoMapper;
using PrilaDex.FK.Api.DAL.Entities;
using System.Data.SqlClient;
using System;
using AutoMapper.QueryableExtensions;
using System.Linq;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class VatRegisterRepository : IVatRegisterRepository
    {
        /// <summary>
        /// Obtained once from the factory and shared by every read; only its ConfigurationProvider
        /// is used, for query projection.
        /// </summary>
        private readonly IMapper _mapper;

        public VatRegisterRepository(IFactory<IMapper> mapperFactory)
        {
            _mapper = mapperFactory.Get();
        }

        /// <summary>
        /// Matches RokDok to the document's YearId and DId to its Id; ProjectTo builds the select
        /// from the mapping, and ToList runs the query before the context is disposed, so the
        /// caller gets a materialised list, empty when nothing matches.
        /// </summary>
        public IList<VatRegisterDTO> ReadVatRegisters(DocumentDTO documentsDTO)
        {
            using (FkApiDbContext fkApiDbContext = new FkApiDbContext())
                return fkApiDbContext.VatRegisters.AsNoTracking().Where(x => x.RokDok == documentsDTO.YearId && x.DId == documentsDTO.Id).ProjectTo<VatRegisterDTO>(_mapper.ConfigurationProvider).ToList();
        }

        public int CreateVatRegister(VatRegisterDTO vatRegisterDTO)
        {
            // The "@id = EXEC" form stores the procedure's return value into @id; the 43 remaining
            // placeholders are bound by position, so their order here must follow the procedure's
            // parameter order, not the order of the array built below.
            var sqlCommand = @"EXEC @id = [FK].[fk_rejestr_INSERT] 
                              @zrodlo ,@def  ,@dSkrot  ,@dNumer  ,@okres
                             ,@rokDok  ,@dId  ,@kontrahent  ,@okrDok  ,@numerWl
                             ,@datadok  ,@dataWS  ,@nip  ,@abc  ,@vatOczek
                             ,@nienaliczany  ,@dataKor  ,@numerKor  ,@stawka  ,@brutto
                             ,@netto  ,@vat  ,@dozaplaty  ,@pozNum  ,@RozId
                             ,@sOczek  ,@sygnatura  ,@znacznik  ,@ue  ,@usluga
                             ,@bruttoWaluta  ,@nettoWaluta  ,@vatWaluta  ,@rozbicie  ,@dekretacja
                             ,@pozycja  ,@dataOper  ,@danekh  ,@atrJpkV7  ,@krajDostawy
                             ,@krajWysylki  ,@rodzajDostawy  ,@korektaOSS";

            // Built before the context is opened; the same array instance must go to the command
            // and be searched afterwards, because the output value is written into it.
            var sqlParameters = CreateSqlParametersForInsert(vatRegisterDTO);
            using (FkApiDbContext fkApiDbContext = new FkApiDbContext())
            {
                fkApiDbContext.Database.ExecuteSqlCommand(sqlCommand, sqlParameters);


                // By now ExecuteSqlCommand has filled the output parameter; Single throws if @id
                // were absent or duplicated in the array, and the unboxing cast expects an int,
                // which is what an EXEC return value is.
                return (int)sqlParameters.Single(p => p.ParameterName == "@id").Value;
            }
        }

        #region private
        private static SqlParameter[] CreateSqlParametersForInsert(VatRegisterDTO vatRegisterDTO)
        {
            // @zrodlo, @dNumer and @dSkrot are always sent with these fixed values, whatever the
            // DTO holds.
            long source = 0;
            int documentNumber = 0;
            string documentShortcut = "";
            // Local clock time at the moment the parameters are built, sent as @dataOper.
            var workDate = DateTime.Now;

            // The last entry is @id, marked Output so the value assigned by the EXEC can be read
            // back; the DTO's Id only seeds it and is replaced by the call.
            return new SqlParameter[]
             {
                new SqlParameter("@zrodlo", source),
                new SqlParameter("@def", vatRegisterDTO.RegistryDefinitionId),
                new SqlParameter("@dSkrot", documentShortcut),
                new SqlParameter("@dNumer", documentNumber),
                new SqlParameter("@okres", vatRegisterDTO.PeriodDate.HasValue ? vatRegisterDTO.PeriodDate : (object)DBNull.Value),
                new SqlParameter("@rokDok", vatRegisterDTO.DocumentYearId),
                new SqlParameter("@dId ", vatRegisterDTO.DocumentId),
                new SqlParameter("@kontrahent", vatRegisterDTO.ContractorId.HasValue ? vatRegisterDTO.ContractorId : (object)DBNull.Value),
                new SqlParameter("@okrDok", vatRegisterDTO.DocumentPeriodNumber),
                new SqlParameter("@numerWl", vatRegisterDTO.DocumentName != null ? vatRegisterDTO.DocumentName : (object)DBNull.Value),
                new SqlParameter("@datadok", vatRegisterDTO.DocumentDate.HasValue ? vatRegisterDTO.DocumentDate : (object)DBNull.Value),
                new SqlParameter("@dataWS", vatRegisterDTO.ReceiptOrBusinessOperationsDate.HasValue ? vatRegisterDTO.ReceiptOrBusinessOperationsDate : (object)DBNull.Value),
                new SqlParameter("@nip", vatRegisterDTO.Nip != null ? vatRegisterDTO.Nip : (object)DBNull.Value),
                new SqlParameter("@abc", vatRegisterDTO.PurchaseRegisterType),
                new SqlParameter("@vatOczek", vatRegisterDTO.NonAssignedPeriodMarker),
                new SqlParameter("@nienaliczany", vatRegisterDTO.AccruedRegisterMarker),
                new SqlParameter("@dataKor", vatRegisterDTO.CorrectedDocumentDate.HasValue ? vatRegisterDTO.CorrectedDocumentDate : (object)DBNull.Value),
                new SqlParameter("@numerKor", vatRegisterDTO.CorrectedDocumentNumber != null ? vatRegisterDTO.CorrectedDocumentNumber : (object)DBNull.Value),
                new SqlParameter("@stawka", vatRegisterDTO.Rate),
                new SqlParameter("@brutto", vatRegisterDTO.GrossAmount),
                new SqlParameter("@netto", vatRegisterDTO.NetAmount),
                new SqlParameter("@vat", vatRegisterDTO.VatAmount),
                new SqlParameter("@dozaplaty", vatRegisterDTO.PaymentAmount),
                new SqlParameter("@pozNum", vatRegisterDTO.PositionNumber),
                new SqlParameter("@RozId", vatRegisterDTO.SettlementId),
                new SqlParameter("@sOczek", vatRegisterDTO.CashMethodVatAssignmentsMarker),
                new SqlParameter("@sygnatura", vatRegisterDTO.Signature != null ? vatRegisterDTO.Signature : (object)DBNull.Value),
                new SqlParameter("@znacznik", vatRegisterDTO.Marker != null ? vatRegisterDTO.Marker : (object)DBNull.Value),
                new SqlParameter("@ue", vatRegisterDTO.UeMarker),
                new SqlParameter("@usluga", vatRegisterDTO.ServiceMarker),
                new SqlParameter("@bruttoWaluta", vatRegisterDTO.CurrencyGrossAmount),
                new SqlParameter("@nettoWaluta", vatRegisterDTO.CurencyNetAmount),
                new SqlParameter("@vatWaluta", vatRegisterDTO.CurencyVatAmount),
                new SqlParameter("@rozbicie", vatRegisterDTO.VatRegisterBreakdownParentId.HasValue? vatRegisterDTO.VatRegisterBreakdownParentId : (object)DBNull.Value),
                new SqlParameter("@dekretacja", vatRegisterDTO.VatRegisterBreakdownType.HasValue ? vatRegisterDTO.VatRegisterBreakdownType : (object)DBNull.Value),
                new SqlParameter("@pozycja", vatRegisterDTO.PositionNumber),
                new SqlParameter("@dataOper", workDate),
                new SqlParameter("@danekh", vatRegisterDTO.ContractorDataId.HasValue ? vatRegisterDTO.ContractorDataId : (object)DBNull.Value),
                new SqlParameter("@atrJpkV7", vatRegisterDTO.JpkV7Attributes),
                new SqlParameter("@krajDostawy", vatRegisterDTO.DeliveryCountryCode != null ? vatRegisterDTO.DeliveryCountryCode : (object)DBNull.Value),
                new SqlParameter("@krajWysylki", vatRegisterDTO.ShippingCountryCode != null ? vatRegisterDTO.ShippingCountryCode : (object)DBNull.Value),
                new SqlParameter("@rodzajDostawy", vatRegisterDTO.DeliveryKind),
                new SqlParameter("@korektaOSS", vatRegisterDTO.OssProcedureCorrectionDate.HasValue ? vatRegisterDTO.OssProcedureCorrectionDate : (object)DBNull.Value),
                new SqlParameter("@id", vatRegisterDTO.Id){Direction = System.Data.ParameterDirection.Output},
             };
        }
        #endregion
    }
}
