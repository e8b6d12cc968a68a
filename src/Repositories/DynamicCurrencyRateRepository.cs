/*
 * Exposes exchange-rate rows in two ways. One is through the dynamic data base class, which the
 * constructor configures with a class name, a schema and eight typed field descriptions. The other
 * is a typed, untracked CurrencyRate query taken from an accountancy context obtained through a
 * WorkingContext. The two ReadCurrencyRatesQueryable overloads do not depend on each other. The
 * untyped one relies on Initialize having already run in the constructor.
 */
using System.Data.Entity;
using System.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using PrilaDex.Common.SQL.DAL.DynamicDataAccess;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Dal;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Common.Application;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DynamicCurrencyRateRepository : DynamicDataRepository, IDynamicCurrencyRateRepository
    {
        public DynamicCurrencyRateRepository(IDynamicQueryGenerator queryGenerator) : base(queryGenerator)
        {
            DataClassName = "ExchangeRates";
            DataSchemaName = "FK";

            // Runs last in the constructor so the base class is set up before any GetDataQueryable
            // call; it receives the same name and schema just assigned, plus the field list built
            // below.
            Initialize(DataClassName, DataSchemaName, GetDynamicPropertiesData());
        }

        /// <summary>
        /// Pobranie danych o właściwościach dynamicznych
        /// </summary>
        /// <returns>Dane o właściwościach dynamicznych</returns>
        private IDynamicPropertyData[] GetDynamicPropertiesData()
        {
            return new IDynamicPropertyData[]
            {
                new DynamicPropertyData {FieldName = "Id", FieldType = typeof(int)},
                new DynamicPropertyData {FieldName = "Date", FieldType = typeof(System.DateTime)},
                new DynamicPropertyData {FieldName = "Currency", FieldType = typeof(string)},
                new DynamicPropertyData {FieldName = "TableName", FieldType = typeof(string)},
                new DynamicPropertyData {FieldName = "BuyingRate", FieldType = typeof(decimal)},
                new DynamicPropertyData {FieldName = "SellingRate", FieldType = typeof(decimal)},
                new DynamicPropertyData {FieldName = "AverageRate", FieldType = typeof(decimal)},
                new DynamicPropertyData {FieldName = "Remarks", FieldType = typeof(string)},
            };
        }

        /// <summary>
        /// Reads all currency rates
        /// </summary>
        public IQueryable ReadCurrencyRatesQueryable()
        {
            return GetDataQueryable();
        }

        /// <summary>
        /// Reads all currency rates as queryable
        /// </summary>
        /// <returns>Currency rates queryable</returns>
        public IQueryable<CurrencyRate> ReadCurrencyRatesQueryable(WorkingContext ctx)
        {
            // AsNoTracking means the context does not track the returned entities, so edits made
            // to them are not persisted by that context's SaveChanges.
            return ctx.Resolve(() => new AccountancyDbContext()).CurrencyRates.AsNoTracking();
        }
    }
}
