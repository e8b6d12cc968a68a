using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Data.SqlClient;
using PrilaDex.App.Interfaces.DynamicDataAccess;
using Prism.Events;
using PrilaDex.Common.Application;
using PrilaDex.Common.Business.Interfaces.CurrencyRate.Enums;
using PrilaDex.Common.Metadata.API.Services;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.Events;
using PrilaDex.FK.Api.Interfaces.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Dictionaries
{
    public class CurrencyRepositoriesTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so the offline server is set up before every
        /// one.
        /// </summary>
        public CurrencyRepositoriesTests()
        {
            TestSupport.UseOfflineSqlServer();
        }

        [Fact]
        public void Queryables_AreBuiltOnTheWorkingContextsContext()
        {
            // The queries are built but never enumerated; their ToString gives SQL naming the
            // mapped tables.
            using (var ctx = new WorkingContext())
            {
                var currencies = new CurrencyRepository().ReadQueryable(ctx).Where(c => c.Shortcut == "EUR");
                // A null generator is enough for this overload because it builds on the context it
                // is given.
                var rates = new DynamicCurrencyRateRepository(null).ReadCurrencyRatesQueryable(ctx).Where(r => r.Currency == "EUR");

                Assert.Contains("[FK].[Waluty]", currencies.ToString());
                Assert.Contains("[FK].[CurrencyRates]", rates.ToString());
            }
        }

        /// <summary>
        /// Records the schema-qualified name and the fields it is asked for, and returns an empty
        /// queryable.
        /// </summary>
        private class QueryGenerator : IDynamicQueryGenerator
        {
            public string Table;
            public IDynamicPropertyData[] Fields;

            public IQueryable CreateQuery(string schemaName, string className, IDynamicPropertyData[] properties)
            {
                Table = schemaName + "." + className;
                Fields = properties;
                return new object[0].AsQueryable();
            }
        }

        [Fact]
        public void DynamicQuery_ReadsTheExchangeRatesFields()
        {
            var generator = new QueryGenerator();

            // The overload without a context goes through the generator.
            Assert.NotNull(new DynamicCurrencyRateRepository(generator).ReadCurrencyRatesQueryable());

            Assert.Equal("FK.ExchangeRates", generator.Table);
            // The fields are compared by name in order, and AverageRate must be typed decimal.
            Assert.Equal("Id Date Currency TableName BuyingRate SellingRate AverageRate Remarks", string.Join(" ", generator.Fields.Select(f => f.FieldName)));
            Assert.Equal(typeof(decimal), generator.Fields.Single(f => f.FieldName == "AverageRate").FieldType);
        }

        [Fact]
        public void RatesWithNoStoredId_AreAnsweredWithoutTheDatabase()
        {
            // The event aggregator is null, so none of these calls may save or announce anything.
            var repository = new CurrencyRateRepository(null);

            // No FakeServer is running, so an Id of 0, an empty id list and a delete of only Id-0
            // rates must all finish without a query.
            Assert.Null(repository.ReadById(0));
            Assert.Empty(repository.ReadByIds(new int[0]));
            repository.Delete(new[] { new CurrencyRate { Id = 0, Currency = "EUR" } });
        }

        private class Events : IEventAggregator
        {
            /// <summary>
            /// One event instance answers every GetEvent call, which suffices as long as only
            /// CurrencyRateModifiedEvent is requested.
            /// </summary>
            public readonly PubSubEvent<CurrencyRateModifiedEvent> Modified = new PubSubEvent<CurrencyRateModifiedEvent>();

            /// <summary>
            /// Casting through EventBase lets the stored event be returned as T; asking for any
            /// other event type would fail the cast.
            /// </summary>
            public T GetEvent<T>() where T : EventBase, new() => (T)(EventBase)Modified;
        }

        [Fact]
        public void SavedRates_AnnounceTheIdsThatTheDatabaseGaveTheAddedRates()
        {
            var events = new Events();
            CurrencyRateModifiedEvent announced = null;
            events.Modified.Subscribe(e => announced = e);

            using (var server = FakeServer.Start())
            {
                // The first queued answer says the rate does not exist yet, so it is inserted; the
                // second supplies its new Id of 41.
                server.Tables.Enqueue(FakeServer.Table("Exists", new object[] { false }));
                server.Tables.Enqueue(FakeServer.Table("Id", new object[] { 41 }));
                new CurrencyRateRepository(events).Update(new[] { new CurrencyRate { Date = new DateTime(2024, 1, 2), Currency = "EUR", Remarks = "r" } });
            }

            // The announced id, 41, comes from the server's reply, not from the rate, whose Id was
            // never set.
            Assert.Equal(new[] { 41 }, announced.AddedIds);
        }

        [Fact]
        public void RatesOfTableBOrC_AreTheRatesOfThatTable()
        {
            var day = new DateTime(2024, 1, 2);
            // Each call starts its own FakeServer with the same three EUR rates, one per NBP
            // table, told apart by the letter in TableName.
            Func<ECurrencyTable, string> read = table =>
            {
                using (var server = FakeServer.Start())
                {
                    server.Tables.Enqueue(FakeServer.Table("Id Date Currency TableName BuyingRate SellingRate AverageRate Remarks IsUsed",
                        new object[] { 1, day, "EUR", "001/A/NBP/2024", 0m, 0m, 4m, "", false },
                        new object[] { 2, day, "EUR", "001/B/NBP/2024", 0m, 0m, 4m, "", false },
                        new object[] { 3, day, "EUR", "001/C/NBP/2024", 3.9m, 4.1m, 0m, "", false }));
                    // The ids are joined so that each call's result compares as a single string.
                    return string.Join(" ", new CurrencyRateRepository(null).ReadCurrencyRates("eur", day, day, table).Select(r => r.Id));
                }
            };

            // Table B yields only row 2 and table C only row 3; the table A row is never returned.
            Assert.Equal("2", read(ECurrencyTable.NBPB));
            Assert.Equal("3", read(ECurrencyTable.NBPC));
        }

        private class Rates : ICurrencyRateRepository
        {
            /// <summary>
            /// Holds the arguments of the last ReadCurrencyRates call, in parameter order.
            /// </summary>
            public object[] Asked;

            public IList<CurrencyRate> ReadCurrencyRates(string currencyCode, DateTime beginDate, DateTime endDate, ECurrencyTable currencyTable)
            {
                Asked = new object[] { currencyCode, beginDate, endDate, currencyTable };
                return new List<CurrencyRate>
                {
                    new CurrencyRate { Id = 7, Date = beginDate, Currency = "USD", Remarks = "r", TableName = "001/A/NBP/2024", BuyingRate = 3.9m, SellingRate = 4.1m, AverageRate = 4m }
                };
            }

            public void Update(IEnumerable<CurrencyRate> currencyRates) => throw new NotSupportedException();
            public void Delete(IEnumerable<CurrencyRate> currencyRates) => throw new NotSupportedException();
            public void Delete(IEnumerable<int> currencyRatesIds) => throw new NotSupportedException();
            public CurrencyRate ReadById(int id) => throw new NotSupportedException();
            public IList<CurrencyRate> ReadByIds(IEnumerable<int> ids) => throw new NotSupportedException();
            public CurrencyRatesSettings GetSettings() => throw new NotSupportedException();
            public void UpdateSettings(CurrencyRatesSettings settings) => throw new NotSupportedException();
        }

        [Fact]
        public void Adapter_HandsTheRatesOnAsDtos()
        {
            var rates = new Rates();
            var from = new DateTime(2024, 1, 2);

            // The adapter passes the request on unchanged and returns one DTO per rate.
            var dto = Assert.Single(new CurrencyRateRepositoryAdapter(rates).ReadCurrencyRates("usd", from, from.AddDays(5), ECurrencyTable.NBPC));

            Assert.Equal(new object[] { "usd", from, from.AddDays(5), ECurrencyTable.NBPC }, rates.Asked);
            // The decimals are printed with the invariant culture so the expected text holds under
            // any current culture.
            Assert.Equal("7 USD r 001/A/NBP/2024 3.9 4.1 4", string.Join(" ", dto.Id, dto.Currency, dto.Remarks, dto.TableName,
                dto.BuyingRate.ToString(CultureInfo.InvariantCulture), dto.SellingRate.ToString(CultureInfo.InvariantCulture), dto.AverageRate.ToString(CultureInfo.InvariantCulture)));
            Assert.Equal(from, dto.Date);
            // The adapter rejects a null rate source as soon as it is constructed.
            Assert.Throws<ArgumentNullException>(() => new CurrencyRateRepositoryAdapter(null));
        }

        /// <summary>
        /// Records the last SQL and its parameter values by name; SqlQuery&lt;T&gt; is not expected
        /// to be called.
        /// </summary>
        private class Database : IDatabaseService
        {
            public string Sql;
            public Dictionary<string, object> Parameters;

            public T SqlQuery<T>(string sql, params object[] parameters)
            {
                throw new NotSupportedException();
            }

            public IEnumerable<T> SqlQuery1<T>(string sql, params object[] parameters)
            {
                Record(sql, parameters);
                return new T[0];
            }

            public void ExecuteSqlCommand(string sql, params object[] parameters)
            {
                Record(sql, parameters);
            }

            private void Record(string sql, object[] parameters)
            {
                Sql = sql;
                // Casting fails if the repository passes anything other than SqlParameter objects.
                Parameters = parameters.Cast<SqlParameter>().ToDictionary(p => p.ParameterName, p => p.Value);
            }
        }

        [Fact]
        public void EcbQuarterlyRates_AreReadAndSavedThroughTheProceduresWithJoinedValues()
        {
            var database = new Database();
            var repository = new ECBCurrencyRatesRepository(database);
            var culture = CultureInfo.CurrentCulture;
            // Set to invariant so the expected "4.3" and "3.95" hold on any machine; the finally
            // block restores the caller's culture for later tests.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Empty(repository.ReadExchangeRates(2, 2024, new[] { "EUR", "USD" }));
                // Reading runs the procedure through SqlQuery1 with three named parameters and no
                // exec keyword.
                Assert.Equal("[FK].[GetEBCQuarterlyCurrencyRates] @quarter, @year, @currencies", database.Sql);
                // The currency codes are joined with commas into one parameter.
                Assert.Equal(new object[] { 2, 2024, "EUR,USD" }, new[] { database.Parameters["@quarter"], database.Parameters["@year"], database.Parameters["@currencies"] });

                repository.UpdateExchangeRates(3, 2024, new Dictionary<string, double> { { "EUR", 4.3 }, { "USD", 3.95 } });
                Assert.Equal("exec [FK].[SaveEBCQuarterlyCurrencyRates] @quarter, @year, @exchangeRates", database.Sql);
                // Saving uses exec and joins the rates as code:rate pairs separated by semicolons,
                // so EUR 4.3 and USD 3.95 give "EUR:4.3;USD:3.95".
                Assert.Equal(new object[] { 3, 2024, "EUR:4.3;USD:3.95" }, new[] { database.Parameters["@quarter"], database.Parameters["@year"], database.Parameters["@exchangeRates"] });
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
