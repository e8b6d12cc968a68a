/*
 * Holds one node of the turnovers card index: the account's identity, opening balances, period and
 * year-to-date turnovers, and closing balances. Each amount is split by side and into one-sided
 * and two-sided forms, with tree flags and six sort keys alongside. The class implements
 * IAccountSort.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.Interfaces;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// Position of the turnovers card index (tree): an account with its opening balance, turnovers
    /// and balance, each one-sided (netted) and two-sided.
    /// </summary>
    public class AccountingTurnoversCardIndexDTO : IAccountSort
    {
        public Guid Id { get; set; }
        public short YearId { get; set; }
        public string AccountName { get; set; }
        public string LastLevelName { get; set; }
        /// <summary>
        /// One-sided and two-sided values are stored separately, and neither is computed from the
        /// other. For example, a debit opening balance of 500 against a credit of 200 becomes a
        /// one-sided debit of 300 only if the caller sets it so.
        /// </summary>
        public decimal DebitOpeningBalance_OneSided { get; set; }
        public decimal DebitOpeningBalance_TwoSided { get; set; }
        public decimal CreditOpeningBalance_OneSided { get; set; }
        public decimal CreditOpeningBalance_TwoSided { get; set; }
        public decimal DebitAmount { get; set; }
        public decimal CreditAmount { get; set; }
        public decimal DebitAmountYTD_WithOneSidedBO { get; set; }
        public decimal DebitAmountYTD_WithTwoSidedBO { get; set; }
        public decimal CreditAmountYTD_WithOneSidedBO { get; set; }
        public decimal CreditAmountYTD_WithTwoSidedBO { get; set; }
        public decimal DebitBalance_OneSided { get; set; }
        public decimal DebitBalance_TwoSided { get; set; }
        public decimal CreditBalance_OneSided { get; set; }
        public decimal CreditBalance_TwoSided { get; set; }
        public string Remark { get; set; }
        public string AccountType { get; set; }
        public bool IsOffBalanceAccount { get; set; }
        public short IsDictionary { get; set; }
        public bool LastLevel { get; set; }
        public bool HasActiveChildAccounts { get; set; }
        /// <summary>
        /// Sort0 to Sort5 are plain ints set by the caller. This class does no ordering of its own.
        /// </summary>
        public int Sort0 { get; set; }
        public int Sort1 { get; set; }
        public int Sort2 { get; set; }
        public int Sort3 { get; set; }
        public int Sort4 { get; set; }
        public int Sort5 { get; set; }
    }
}
