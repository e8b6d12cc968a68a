/*
 * Three row shapes, each inheriting RokId and the six int fields of DbAccount and each referring
 * to one AccountsEntity. The Accounts shape carries BO and OR debit and credit pairs. The Records
 * and Transactions shapes match member for member, adding a BOORTypeEnum Kind, currency amounts
 * and a Currency string.
 */
using PrilaDex.FK.Api.DAL.Helpers;
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class AccountingTurnoversBOOR_Accounts : DbAccount
    {
        public DateTime OperationDate { get; set; }
        public decimal BODebitAmount { get; set; }
        public decimal BOCreditAmount { get; set; }
        public decimal ORDebitAmount { get; set; }
        public decimal ORCreditAmount { get; set; }
        /// <summary>
        /// Not virtual, so no derived type can load it on first access; it holds only what the
        /// creating code assigns.
        /// </summary>
        public AccountsEntity Account { get; set; }
    }

    public class AccountingTurnoversBOOR_Records : DbAccount
    {
        public BOORTypeEnum Kind { get; set; }
        public DateTime OperationDate { get; set; }
        public decimal BODebitAmount { get; set; }
        public decimal BOCreditAmount { get; set; }
        public decimal CurrencyDebitAmount { get; set; }
        public decimal CurrencyCreditAmount { get; set; }
        public string Currency { get; set; }
        public AccountsEntity Account { get; set; }
    }

    public class AccountingTurnoversBOOR_Transactions : DbAccount
    {
        public BOORTypeEnum Kind { get; set; }
        public DateTime OperationDate { get; set; }
        public decimal BODebitAmount { get; set; }
        public decimal BOCreditAmount { get; set; }
        public decimal CurrencyDebitAmount { get; set; }
        public decimal CurrencyCreditAmount { get; set; }
        public string Currency { get; set; }
        public AccountsEntity Account { get; set; }    
    }
}
