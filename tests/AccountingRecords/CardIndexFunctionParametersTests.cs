/*
 * Checks the parameter lists that three card index repositories build for their SQL functions,
 * comparing them as name and value pairs through Params.NamesAndValues. Each repository is built
 * around the shared Year double, so yearId comes from Year.Current as a short. Both the
 * object-parameter form and the DbParameter form are compared with the same expected array, so
 * they must agree in order as well as in values.
 */
using System;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.AccountingRecords
{
    public class CardIndexFunctionParametersTests
    {
        /// <summary>
        /// One Year instance per test class instance; xUnit builds a new class instance for each
        /// test, so setting Current in one test does not reach the others.
        /// </summary>
        private readonly Year year = new Year { Current = 12 };

        [Fact]
        public void AccountsCorrespondence_TakesTheCurrentYearAndTheDaysOfThePeriod()
        {
            var repository = new AccountsCorrespondenceCardIndexRepository(year);
            var parameters = new AccountsCorrespondenceParameters
            {
                PeriodFrom = new DateTime(2024, 1, 1, 13, 5, 0), PeriodTo = new DateTime(2024, 3, 31),
                DocumentTypes = "FV;KP", SourceAccounts = "201*", TargetAccounts = "7*", ShowDocumentsWithDifference = true
            };
            var expected = new (string, object)[]
            {
                ("yearId", (short)12), ("periodFrom", "2024-01-01"), ("periodTo", "2024-03-31"), ("documentTypes", "FV;KP"),
                ("sourceAccounts", "201*"), ("targetAccounts", "7*"), ("showDocumentsWithDifference", true)
            };

            Assert.Equal(expected, Params.NamesAndValues(repository.GetSqlFunctionParameters(parameters)));
            Assert.Equal(expected, Params.NamesAndValues(repository.GetSqlFunctionDbParameters(parameters)));
            // A null parameters object throws at once instead of giving an empty list.
            Assert.Throws<ArgumentNullException>(() => repository.GetSqlFunctionParameters(null));
        }

        [Fact]
        public void DocumentsWithoutSettlement_SendsTheBufferAsAByte()
        {
            var repository = new DocumentsWithoutSettlementCardIndexRepository(year);
            var parameters = new DocumentsWithoutSettlementParameters
            {
                PeriodFrom = new DateTime(2024, 2, 1), PeriodTo = new DateTime(2024, 2, 29, 23, 0, 0), DocumentTypes = "FZ", WithBuffer = true
            };
            // The boolean WithBuffer is sent as a byte, so true becomes 1 rather than a bool
            // value.
            var expected = new (string, object)[] { ("yearId", (short)12), ("periodFrom", "2024-02-01"), ("periodTo", "2024-02-29"), ("documentTypes", "FZ"), ("withBuffer", (byte)1) };

            Assert.Equal(expected, Params.NamesAndValues(repository.GetSqlFunctionParameters(parameters)));
            Assert.Equal(expected, Params.NamesAndValues(repository.GetSqlFunctionDbParameters(parameters)));
            parameters.WithBuffer = false;
            // Index 4 is withBuffer, the fifth pair in the expected order, and false gives byte 0.
            Assert.Equal(("withBuffer", (object)(byte)0), Params.NamesAndValues(repository.GetSqlFunctionDbParameters(parameters))[4]);
            Assert.Throws<ArgumentNullException>(() => repository.GetSqlFunctionDbParameters(null));
        }

        [Fact]
        public void OpeningTurnovers_ReadsTheYearOnEveryCall()
        {
            var repository = new OpeningTurnoversCardIndexRepository(year);

            Assert.Equal(new (string, object)[] { ("yearId", (short)12) }, Params.NamesAndValues(repository.GetSqlFunctionParameters()));
            // Current is changed after the repository was built, and the next call gives 13, so
            // the year is read again on each call rather than captured in the constructor.
            year.Current = 13;
            Assert.Equal(new (string, object)[] { ("yearId", (short)13) }, Params.NamesAndValues(repository.GetSqlFunctionParameters()));
        }
    }
}
