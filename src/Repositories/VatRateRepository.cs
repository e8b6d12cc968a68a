/*
 * Reads the current VAT rates from FK.XT as integers, highest first, and turns them into id/name
 * pairs: non-negative values become percentages, and the codes -1, -2 and -3 get the labels ZW, NP
 * and BP.
 */
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Pod interfejs pobierający stawki vat.
    /// </summary>
    public class VatRateRepository : IVatRateRepository
    {
        /// <summary>
        /// Odczytuje listę wszystkich stawek vat z Tabel Pomocniczych oraz dodaje stawki Zw, NP i BP
        /// </summary>
        public List<KeyValueDTO> ReadAllVatRates()
        {
            using(var context = new FkApiDbContext())
            {
                // Keeps type 50 rows that are valid today and have flag 0 or 2; a null start or
                // end date counts as open.
                var results = context.Database.SqlQuery<int>($"SELECT convert(int,wartosc) FROM [FK].[XT] where typ = 50 and ((data_od <= GETDATE() or data_od is null) and (data_do >= GETDATE() or data_do is null)) and (flag = 0 or flag = 2)ORDER BY convert(int,wartosc) DESC").ToList();

                var list = new List<KeyValueDTO>();
                foreach (var item in results)
                {
                    // For example, 23 becomes "23%". Negatives below -3 are skipped, and because
                    // of the descending order the labelled codes come after the percentages.
                    if(item >= 0)
                        list.Add(new KeyValueDTO() { Id = item, Name = item.ToString() + "%"});
                    else if(item == -1)
                        list.Add(new KeyValueDTO() { Id = -1, Name = "ZW" });
                    else if (item == -2)
                        list.Add(new KeyValueDTO() { Id = -2, Name = "NP" });
                    else if (item == -3)
                        list.Add(new KeyValueDTO() { Id = -3, Name = "BP" });
                }
                return list;
            }
        }
    }
}
