using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
  public class EUExportLimitsRepository : IEUExportLimitsRepository
  {
    public EUExportLimitsRepository()
    {
    }

    /// <summary>
    /// Odczytuj z słownika dane o wszystkich limitach dla lat na , których mogą zostać wystawione bon wywozowe
    /// </summary>
    /// <returns>Limity dla bonów wywozowych</returns>
    public List<EUExportLimit> ReadAll()
    { 
      using (var dbc = new FkApiDbContext())
      {
        return dbc.EUExportLimits.ToList();
      }
    }

    /// <summary>
    /// Odczytuj z słownika dane o limitach dla lat na , których mogą zostać wystawione bon wywozowe dla wybranego roku
    /// </summary>
    /// <returns>Limity dla bonów wywozowych dla wybranego roku</returns>
    public List<EUExportLimit> ReadAllByYear(int year)
    {
      using (var dbc = new FkApiDbContext())
      {
        // The row with Id 0 is always returned as well, whatever the year.
        return dbc.EUExportLimits.Where(x => x.Year == year || x.Id == 0).ToList();
      }
    }

    /// <summary>
    /// Aktualzuje dane limitu dla bonów wywozowych
    /// </summary>
    public void Update(EUExportLimit record)
    {
      using (FkApiDbContext dbContext = new FkApiDbContext())
      {
        // Missing amounts are stored as 0, and the record passed in is changed in place.
        if (!record.ActualAmount.HasValue) record.ActualAmount = 0;
        if (!record.DefaultAmount.HasValue) record.DefaultAmount = 0;

        // A positive Id updates the existing row. An Id of 0 or below inserts a new row keyed by
        // country and year.
        if (record.Id > 0)
          dbContext.Database.ExecuteSqlCommand("EXECUTE FK.EUExportLimits_UPDATE @Id, @ActualAmount, @DefaultAmount",
          new SqlParameter("Id", record.Id),
          new SqlParameter("ActualAmount", record.ActualAmount),
          new SqlParameter("DefaultAmount", record.DefaultAmount));
        else
          dbContext.Database.ExecuteSqlCommand("EXECUTE FK.EUExportLimits_INSERT @CountryId, @Year, @ActualAmount, @DefaultAmount",
          new SqlParameter("CountryId", record.CountryId),
          new SqlParameter("Year", record.Year),
          new SqlParameter("ActualAmount", record.ActualAmount),
          new SqlParameter("DefaultAmount", record.DefaultAmount));
      }
    }

    /// <summary>
    /// Aktualzuje dane limitów dla bonów wywozowych
    /// </summary>
    public void UpdateAll(List<EUExportLimit> list)
    {
      // Each record is saved through its own context and command, so a failure partway leaves the
      // earlier records saved.
      foreach (var record in list)
      {
        this.Update(record);
      }
    }

    /// <summary>
    /// Przywraca wartości domyślne limitów dla danego roku
    /// </summary>
    /// <param name="year">rok</param>
    public void RestoreDefaultValues(int year)
    {
      foreach (var record in this.ReadAllByYear(year).Where(x => x.Id > 0))
      {
        // Each stored row's actual amount is reset to its default. The Id 0 row that
        // ReadAllByYear always adds is left out, since Update would insert it anew.
        record.ActualAmount = record.DefaultAmount;
        this.Update(record);
      }
    }

    /// <summary>
    /// Utworzenie wartości dla kolejnego roku na podstawie poprzedniego.
    /// </summary>
    /// <param name="year">Rok dla jakiego mają zostać wstawione numery</param>
    public bool CopyIntoNewYear(int year)
    {
      //odczyt poprzedniego
      var records = this.ReadAllByYear(year - 1).Where(x => x.Id > 0).ToList();

      //Brak poprzedniego roku
      if (records.Count() == 0) return false;

      //Modyfikjacja
      var newRecords = new List<EUExportLimit>();
      foreach (var record in records)
      {
        // Setting Id to 0 makes Update insert the row as new instead of overwriting last year's.
        // The entities read from the database are reused for this.
        record.Year = year;
        record.Id = 0;
        newRecords.Add(record);
      }
      this.UpdateAll(newRecords);
      return true;
    }
  }
}
