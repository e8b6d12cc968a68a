/*
 * Reads the data for the JPK_KR_PD export from stored procedures in the FK schema and maps each
 * row to a DTO with AutoMapper. Each call first resolves, through the period repository, the
 * financial year that contains the export's end date. It then sends that year's Id, the date range
 * and the buffer flag as SQL parameters. The three Get methods are iterators, so the year lookup,
 * the context and the query run only when the caller starts enumerating, and the context stays
 * open until enumeration ends or the enumerator is disposed. HasDocumentsInPeriod runs at once and
 * returns a single flag.
 */
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.JPK.ApplicationLayer.Domain;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class JpkKrPdReportDataRepository
        : IJpkKrPdReportDataRepository
    {
        private readonly IPeriodRepository _periodRepository;
        private readonly IMapper _mapper;

        public JpkKrPdReportDataRepository(
            IPeriodRepository periodRepository,
            IMapper mapper)
        {
            _periodRepository = periodRepository;
            _mapper = mapper;
        }

        /// <summary>
        /// Pobiera dane dziennika do eksportu JPK_KR_PD.
        /// </summary>
        /// <param name="exportParams">Parametry eksportu JPK_KR_PD.</param>
        /// <returns>Zwraca kolekcję obiektów typu JpkKrPd_DziennikDTO.</returns>
        public IEnumerable<JpkKrPd_DziennikDTO> GetDziennik(JpkExportParams exportParams)
        {
            // Because this method uses yield return, an unknown financial year raises its
            // ArgumentException on the first MoveNext, not when GetDziennik is called.
            var financialYear = GetFinancialYear(exportParams);

            using (var dbContext = new FkApiDbContext())
            {
                var rokId = financialYear.Id;
                var sqlParameters = CreateSqlParameters(rokId, exportParams);
                // The @names in this text bind to the SqlParameter names built in
                // CreateSqlParameters, so they must stay in step; result columns map onto entity
                // properties by name.
                var result = dbContext.Database.SqlQuery<Entities.JpkKrPd_Dziennik>("[FK].[fk_JpkKrPd_GetDziennik] @rokId, @dataOd, @dataDo, @zBuforem", sqlParameters);

                foreach (var item in result)
                {
                    // Rows are mapped and handed out one at a time as the caller enumerates.
                    yield return _mapper.Map<JpkKrPd_DziennikDTO>(item);
                }
            }
        }

        /// <summary>
        /// Pobiera dane kontrahentów do eksportu JPK_KR_PD.
        /// </summary>
        /// <param name="exportParams">Parametry eksportu JPK_KR_PD.</param>
        /// <returns>Zwraca kolekcję obiektów typu JpkKrPd_KontrahentDTO.</returns>
        public IEnumerable<JpkKrPd_KontrahentDTO> GetKontrahent(JpkExportParams exportParams)
        {
            var financialYear = GetFinancialYear(exportParams);

            using (var dbContext = new FkApiDbContext())
            {
                var rokId = financialYear.Id;
                var sqlParameters = CreateSqlParameters(rokId, exportParams);
                // Same steps and parameters as GetDziennik; only the procedure and row type
                // differ.
                var result = dbContext.Database.SqlQuery<Entities.JpkKrPd_Kontrahent>("[FK].[fk_JpkKrPd_GetKontrahent] @rokId, @dataOd, @dataDo, @zBuforem", sqlParameters);

                foreach (var item in result)
                {
                    yield return _mapper.Map<JpkKrPd_KontrahentDTO>(item);
                }
            }
        }

        /// <summary>
        /// Pobiera dane ZOiS do eksportu JPK_KR_PD.
        /// </summary>
        /// <param name="exportParams">Parametry eksportu JPK_KR_PD.</param>
        /// <returns>Zwraca kolekcję obiektów typu JpkKrPd_ZOiSDTO.</returns>
        public IEnumerable<JpkKrPd_ZOiSDTO> GetZOiS(JpkExportParams exportParams)
        {
            var financialYear = GetFinancialYear(exportParams);

            using (var dbContext = new FkApiDbContext())
            {
                var rokId = financialYear.Id;
                // This procedure takes a fifth argument, so it needs the extended parameter set.
                var sqlParameters = CreateSqlParametersForGetZOiS(rokId, exportParams);
                var result = dbContext.Database.SqlQuery<Entities.JpkKrPd_ZOiS>("[FK].[fk_JpkKrPd_GetZOiS] @rokId, @dataOd, @dataDo, @zBuforem, @czyZnacznikiKrExt", sqlParameters);

                foreach (var item in result)
                {
                    yield return _mapper.Map<JpkKrPd_ZOiSDTO>(item);
                }
            }
        }

        /// <summary>
        /// Sprawdza, czy w danym okresie są dokumenty do eksportu JPK_KR_PD.
        /// </summary>
        /// <param name="exportParams">Parametry eksportu JPK_KR_PD.</param>
        /// <returns>Zwraca true jeśli istnieją dokumenty w okresie, w przeciwnym wypadku false.</returns>
        public bool HasDocumentsInPeriod(JpkExportParams exportParams)
        {
            var financialYear = GetFinancialYear(exportParams);

            using (var dbContext = new FkApiDbContext())
            {
                var rokId = financialYear.Id;
                var sqlParameters = CreateSqlParameters(rokId, exportParams);
                var result = dbContext.Database.SqlQuery<int>("[FK].[fk_JpkKrPd_HasDocumentsInPeriod] @rokId, @dataOd, @dataDo, @zBuforem", sqlParameters);

                // FirstOrDefault gives 0 when the procedure returns no row, so an empty result
                // counts as no documents; any value other than 1 is also false.
                return result.FirstOrDefault() == 1;
            }
        }

        private Interfaces.Models.FinancialYear GetFinancialYear(JpkExportParams exportParams)
        {
            // The year is chosen by DataDo alone, so a range whose DataOd falls in an earlier year
            // is still queried against the year of its end date.
            var financialYear = _periodRepository.ReadFinancialYearByDate(exportParams.DataDo);

            if (financialYear == null)
            {
                throw new ArgumentException("Nie znaleziono roku finansowego dla podanej daty.");
            }

            return financialYear;
        }

        /// <summary>
        /// The four entries match the four placeholders of the procedure calls that use them. Only
        /// a Bufor equal to true sends 1; any other value sends 0.
        /// </summary>
        private SqlParameter[] CreateSqlParameters(int rokId, JpkExportParams exportParams)
        {
            return new SqlParameter[4]
            {
                new SqlParameter("rokId", rokId),
                new SqlParameter("dataOd", exportParams.DataOd),
                new SqlParameter("dataDo", exportParams.DataDo),
                new SqlParameter("zBuforem", exportParams.Bufor == true ? 1 : 0)
            };
        }

        private SqlParameter[] CreateSqlParametersForGetZOiS(int rokId, JpkExportParams exportParams)
        {
            // Precondition: exportParams must be a JpkKrPdExportParams with
            // IsJpkKrMarkersOverridingEnabled set. Otherwise the cast yields null or Value throws,
            // and the failure surfaces when GetZOiS is enumerated.
            var isJpkKrMarkersOverridingEnabled = (exportParams as JpkKrPdExportParams).IsJpkKrMarkersOverridingEnabled.Value;

            return new SqlParameter[5]
            {
                new SqlParameter("rokId", rokId),
                new SqlParameter("dataOd", exportParams.DataOd),
                new SqlParameter("dataDo", exportParams.DataDo),
                new SqlParameter("zBuforem", exportParams.Bufor == true ? 1 : 0),
                new SqlParameter("czyZnacznikiKrExt", isJpkKrMarkersOverridingEnabled)
            };
        }
    }
}
