/*
 * Every call takes the same JpkExportParams. Three of them return the rows of one part of the
 * export, and HasDocumentsInPeriod answers with a bool.
 */
using System.Collections.Generic;
using PrilaDex.JPK.ApplicationLayer.Domain;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The data of the JPK_KR_PD export.
    /// </summary>
    public interface IJpkKrPdReportDataRepository
    {
        IEnumerable<JpkKrPd_DziennikDTO> GetDziennik(JpkExportParams exportParams);

        IEnumerable<JpkKrPd_KontrahentDTO> GetKontrahent(JpkExportParams exportParams);

        IEnumerable<JpkKrPd_ZOiSDTO> GetZOiS(JpkExportParams exportParams);

        bool HasDocumentsInPeriod(JpkExportParams exportParams);
    }
}
