/*
 * Covers the account marker repositories, their AutoMapper mappings and a few small account
 * helpers. The markers tree repository is built with Host for two of its services and a
 * MetadataFactory double that records which settings it reads and which parameter objects it
 * creates, and fails with a chosen message. One test runs against a FakeServer and reads the
 * @params table the repository sent. The rest check argument validation, the mappings and account
 * level arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Helpers;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.Entities;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Accounts
{
    public class AccountsMarkersTests
    {
        private static AccountsMarkersTreeCardIndexRepository Tree(MetadataFactory metadata)
        {
            var host = new Host();
            // The same Host object fills two constructor slots; the other services stay null
            // because these tests never reach them.
            return new AccountsMarkersTreeCardIndexRepository(null, host, null, metadata, host, null);
        }

        [Fact]
        public void MarkersTree_AccountDataTable_HasTheColumnsOfTheViewParametersType()
        {
            var columns = Tree(new MetadataFactory()).CreateAccountDataTable().Columns.Cast<System.Data.DataColumn>().Select(c => c.ColumnName);

            // The column order matches the view's parameters type: year, account and six positions
            // numbered from 0.
            Assert.Equal(new[] { "yearId", "account", "position0", "position1", "position2", "position3", "position4", "position5" }, columns);
        }

        [Fact]
        public void MarkersTree_ReadsJpkKrPdSettingsOfTheCurrentYearAndModule_AndStopsOnTheirError()
        {
            var metadata = new MetadataFactory { ReadError = "no settings" };
            var parameters = new AccountsMarkersParameters();
            parameters.Account.Value = "201*";

            // The settings read fails before any query, and its error message is passed on
            // unchanged.
            var error = Assert.Throws<InvalidOperationException>(() => Tree(metadata).ReadMainRows(parameters));

            Assert.Equal("no settings", error.Message);
            // Exactly one read is recorded, for year 7 and module FK.
            Assert.Equal(new[] { ((short)7, (object)"FK") }, metadata.Reads);
        }

        [Fact]
        public void MarkersTree_ChildRowsOfAnAccountNode_FilterOnTheNodeAccountWithTheCallersAssignedOption()
        {
            var metadata = new MetadataFactory { ReadError = "stop" };
            var parameters = new AccountsMarkersParameters();
            parameters.Account.Value = "2*";
            parameters.ShowOnlyAssignedPositions.Value = true;

            // The read error stops the call only after the child parameters have been created, so
            // they can be inspected below.
            Assert.Throws<InvalidOperationException>(() => Tree(metadata).ReadChildRows(parameters, new AccountsMarkersCardIndexDTO { Account = "201-1" }, false));

            var child = Assert.IsType<AccountsMarkersParameters>(metadata.Created[0]);
            // The child filters on the node's account, not on the caller's "2*" mask.
            Assert.Equal("201-1", child.Account.Value);
            // The caller's assigned-positions option is copied over to the child.
            Assert.True(child.ShowOnlyAssignedPositions.Value);
        }

        [Fact]
        public void MarkersTree_MainRows_DropTheMasksThatAShorterKeptMaskCovers()
        {
            var parameters = new AccountsMarkersParameters();
            // 201-1 is covered by the shorter kept mask 201*, and 3005 is not covered by 300
            // because 300 has no wildcard.
            parameters.Account.Value = "201-1;201*;300;201;3005";
            var host = new Host();

            using (var context = new FkApiDbContext())
            using (var server = FakeServer.Start())
            {
                // The fake server returns no rows, so the result is empty; what matters is the
                // command that was sent.
                Assert.Empty(new AccountsMarkersTreeCardIndexRepository(context, host, null, new MetadataFactory(), host, null).ReadMainRows(parameters));

                var table = (System.Data.DataTable)server.Commands.Single().Parameters["@params"];
                // The rows come out as 201, 201*, 300, 3005 rather than in input order, with 201-1
                // gone.
                Assert.Equal(new[] { "201", "201*", "300", "3005" }, table.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["account"]));
            }
        }

        [Fact]
        public void SaveAccountsMarkers_RejectsMissingOrEmptyAccounts()
        {
            var repository = new AccountsMarkersExtRepository();

            // A null list and an empty list are rejected with different exception types.
            Assert.Throws<ArgumentNullException>(() => repository.SaveAccountsMarkers(null, 7, "A", "B"));
            Assert.Throws<ArgumentException>(() => repository.SaveAccountsMarkers(new List<(int, string)>(), 7, "A", "B"));
        }

        [Fact]
        public void PdMarkerBalances_MapTheirBalanceSides()
        {
            var mapper = TestSupport.MapperFactory.Get();

            var dto = mapper.Map<IEnumerable<MarkerBalanceDTO>>(new[] { new MarkerBalance { ZnacznikPd = "PD1", SaldoWn = 10m, SaldoMa = 4m } }).Single();

            // SaldoWn maps to Wn and SaldoMa to Ma; the PD marker is copied as it is.
            Assert.Equal(("PD1", 10m, 4m), (dto.ZnacznikPd, dto.Wn, dto.Ma));
        }

        [Fact]
        public void AccountMarkers_ReadThroughTheDalProfile_KeepTheInheritedFlagWhenWrittenBack()
        {
            // Only the DAL profile is loaded, so both directions of the mapping have to come from
            // that profile.
            var mapper = new global::AutoMapper.MapperConfiguration(cfg => cfg.AddProfile<PrilaDex.FK.Api.DAL.AutoMapper.DALAutoMapperProfile>()).CreateMapper();

            var dto = mapper.Map<PrilaDex.FK.Api.Interfaces.DTO.AccountMarkersDTO>(new ZnacznikiKonta { odziedziczony = 1 });

            // The inherited flag survives the round trip from entity to DTO and back.
            Assert.Equal(1, mapper.Map<ZnacznikiKonta>(dto).odziedziczony);
        }

        [Fact]
        public void ABCDTypes_AreAToDWithIds1To4()
        {
            var types = new ABCDTypeRepository().ReadAllABCDType();

            // Each type's id is joined to its name, so ids 1 to 4 pair with A to D in order.
            Assert.Equal(new[] { "1A", "2B", "3C", "4D" }, types.Select(t => t.Id + t.Name));
        }

        [Fact]
        public void AccountLevel_IsTheLastFilledPositionBeforeTheFirstEmptyOne()
        {
            // A null Sort, or one whose first position is empty, has level -1.
            Assert.Equal(-1, ((Sort)null).GetLevel());
            Assert.Equal(-1, new Sort(0, 2).GetLevel());
            Assert.Equal(0, new Sort(401).GetLevel());
            // Position 2 is empty, so the 5 after it is ignored and the level stays 1.
            Assert.Equal(1, new Sort(401, 2, 0, 5).GetLevel());
            // All six positions filled gives the deepest level, 5.
            Assert.Equal(5, new Sort(401, 1, 2, 3, 4, 5).GetLevel());
        }
    }
}
