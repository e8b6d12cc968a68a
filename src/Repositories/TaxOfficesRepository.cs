/*
 * Looks up tax offices in the database, either as a deferred query or as a list filtered by the
 * ending of a bank account number.
 */
using PrilaDex.Common.Application;
using PrilaDex.Common.Business.Interfaces.TaxOffices.DTO;
using PrilaDex.Common.Business.Interfaces.TaxOffices.Repositories;
using PrilaDex.FK.Api.DAL.Entities;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class TaxOfficesRepository : ITaxOfficesRepository
    {
        public IQueryable<TaxOfficeShortDTO> GetTaxOfficeShortDTOs(WorkingContext workingContext)
        {
            // The context comes from the working context's resolver and is not disposed here, so
            // this untracked query runs whenever the caller enumerates it.
            return workingContext.Resolve(() => new FkApiDbContext()).Set<TaxOfficeShortDTO>().AsNoTracking();
        }

        public List<TaxOfficeShortDTO> GetTaxOfficeShortDTOsByBankAccount(string accountNumber)
        {
            using (var context = new FkApiDbContext())
            {
                string normalizedAccountNumber = accountNumber.Replace(" ", "");
                // AsEnumerable ends the database part after this projection, so every tax office
                // row is loaded and the suffix match runs in memory with spaces removed on both
                // sides; for example, "45 67" becomes "4567" and matches a stored "11 2345 67". An
                // empty input matches every office.
                return context.Urzedy.Select(u => new
                {
                    u.id,
                    u.pozycja,
                    u.skrot,
                    u.nazwa,
                    u.miejsce,
                    u.aktywny,
                    u.rachunek
                })
                .AsEnumerable()
                .Where(u => u.rachunek.Replace(" ", "").EndsWith(normalizedAccountNumber))
                .Select(taxOffice => new TaxOfficeShortDTO
                {
                    Id = taxOffice.id,
                    Position = taxOffice.pozycja,
                    Shortcut = taxOffice.skrot,
                    Name = taxOffice.nazwa,
                    Place = taxOffice.miejsce,
                    IsActive = taxOffice.aktywny
                }).ToList();
            }
        }
    }
}
