/*
 * Carries a financial year's rokId, Catalog, CostSchema and StartDate as settable values.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Repositories.Dbos
{
  public class FinancialYear
  {
    public short rokId { get; set; }
    public string Catalog { get; set; }
    public short CostSchema { get; set; }
    public DateTime StartDate { get; set; }
  }
}
