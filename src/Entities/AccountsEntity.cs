/*
 * Adds to DbAccount's inherited fields a name, Typ and PodTyp bytes, an optional TypPoziomu, a
 * RecordsForTurnovers list and one AccountingTurnoversBOOR_Accounts row.
 */
using System;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class AccountsEntity : DbAccount
    {
        

        // For Accounts
        public Boolean Listek { get; set; }
        public string NazwaKonta { get; set; }
        public byte Typ { get; set; }
        public byte PodTyp { get; set; }
        public int? TypPoziomu { get; set; }
        public List<RecordsForTurnovers> RecordsForTurnovers { get; set; }
        public AccountingTurnoversBOOR_Accounts BoorAccounts { get; set; }
    }
}
