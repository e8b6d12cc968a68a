/*
 * Declares reads of financial years and the periods inside them, mostly keyed by an int year id.
 * Results come in several shapes: FinancialYear objects, DateTime sequences, KeyValueDTO lists,
 * string lists, or tuples holding dates.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Models;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Financial years and the periods derived from them.
    /// </summary>
    public interface IPeriodRepository
    {
        IEnumerable<FinancialYear> ReadAllFinancialYears();

        FinancialYear ReadFinancialYear(int yearId);

        FinancialYear ReadFinancialYearByDate(DateTime date);

        FinancialYear ReadCurrentFinancialYear();

        IEnumerable<DateTime> ReadFinancialPeriods(int yearId);

        IEnumerable<int> ReadAllCalendarYears();

        List<KeyValueDTO> ReadAllYears();

        /// <summary>
        /// Takes a calendar year and month instead of a year id.
        /// </summary>
        KeyValueDTO ReadYearForTerm(int year, int month);

        List<KeyValueDTO> ReadAllPeriodsForYear(int yearId);

        List<KeyValueDTO> ReadAllPeriodsForYearContainingTerm(int year, int month);

        /// <summary>
        /// The tuple holds two DateTime values, the borders of the year's periods.
        /// </summary>
        Tuple<DateTime, DateTime> ReadPeriodsBordersForYear(int yearId);

        List<string> ReadAllPeriodsForDocuments(int yearId);

        List<Tuple<DateTime, string>> ReadAllVatPeriodsForFinancialYear(int yearId);

        List<DateTime> ReadMonthPeriodsForFinancialYear(int yearId);

        bool IsCostSchemaForAutomaticAccountsInCurrentYear();
    }
}
