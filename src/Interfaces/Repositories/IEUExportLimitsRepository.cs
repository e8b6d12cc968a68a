/*
 * Declares the operations on the yearly EU distance-sales limits: reading all of them or one
 * year's, updating one or many, restoring a year's defaults and copying into a new year.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Yearly limits of distance sales to EU countries.
    /// </summary>
    public interface IEUExportLimitsRepository
    {
        List<EUExportLimit> ReadAll();

        List<EUExportLimit> ReadAllByYear(int year);

        void Update(EUExportLimit record);

        void UpdateAll(List<EUExportLimit> list);

        void RestoreDefaultValues(int year);

        bool CopyIntoNewYear(int year);
    }
}
