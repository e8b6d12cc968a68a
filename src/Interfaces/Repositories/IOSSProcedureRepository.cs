/*
 * Declares the OSS work for a quarter and year. Calculating, reading and deleting the detailed
 * data all take a Guid, and the calculation also takes a map from currency string to double. A
 * separate bool setting about buffer data is read and updated.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Data of the OSS procedure for a quarter and its settings.
    /// </summary>
    public interface IOSSProcedureRepository
    {
        IEnumerable<string> ReadCurrenciesInQuarterlyPeriod(int quarter, int year);

        string CalculateOSSDetailedData(byte source, int quarter, int year, Dictionary<string, double> currencies, Guid guid);

        string ReadOSSDetailedData(Guid guid);

        void DeleteOSSDetailData(Guid guid);

        bool ExistsIncompleteOssProcedureData(byte source, int quarter, int year);

        void UpdateProcedureOSSIncludeDataFromBufferSetting(bool includeDataFromBuffer);

        bool ReadProcedureOSSIncludeDataFromBuffer();
    }
}
