/*
 * Tests how EDPEntriesRepository turns the entries that qualify for a declaration field into a
 * summed value or a single picked entry. A subclass overrides the one read that fetches those
 * entries and returns three fixed ones, so the summing and picking code runs unchanged over known
 * data. The three entries are: 10.5 for declaration 120 from source 1, 4 with no declaration from
 * source 2, and 100 for declaration 7 from source 2.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Declarations
{
    public class EDPEntriesTests
    {
        /// <summary>The repository with the qualifying entries given where the code takes them.</summary>
        private class GivenEntries : EDPEntriesRepository
        {
            private readonly EDPEntryBasicForDeclaration[] entries;

            public GivenEntries(params EDPEntryBasicForDeclaration[] entries)
            {
                this.entries = entries;
            }

            /// <summary>
            /// Every argument is ignored, so dates, field and buffer flag cannot change which
            /// entries the tested methods see.
            /// </summary>
            public override IEnumerable<EDPEntryBasicForDeclaration> ReadEDPEntriesForDeclarationFieldInPeriod(int declarationId, int declarationField, DateTime begin, DateTime end, bool includeBuffer)
            {
                return entries;
            }
        }

        private static readonly GivenEntries Entries = new GivenEntries(
            new EDPEntryBasicForDeclaration { Id = 1, Amount = 10.5, DeclarationId = 120, Source = 1 },
            new EDPEntryBasicForDeclaration { Id = 2, Amount = 4, DeclarationId = null, Source = 2 },
            new EDPEntryBasicForDeclaration { Id = 3, Amount = 100, DeclarationId = 7, Source = 2 });

        private static double Value(int declarationId, DateTime begin, DateTime end)
        {
            // Starting at -1 shows that the method overwrote the ref value, even when the result
            // is 0.
            double amount = -1;
            Entries.ReadEDPEntriesValueForDeclarationFieldInPeriod(declarationId, 5, begin, end, true, ref amount);
            return amount;
        }

        [Fact]
        public void AllEntries_CanBeEnumeratedByTheCaller()
        {
            using (FakeServer.Start())
            {
                // With nothing queued on FakeServer, enumerating the result yields no items.
                Assert.Empty(System.Linq.Enumerable.ToList(new EDPEntriesRepository().ReadAll<object>()));
            }
        }

        [Fact]
        public void ValueForAField_SumsTheQualifyingEntries()
        {
            // Outside the 2022 rule all three entries count, whatever their DeclarationId: 10.5 +
            // 4 + 100 = 114.5.
            Assert.Equal(114.5, Value(120, new DateTime(2023, 1, 1), new DateTime(2023, 12, 31)));
            // Declaration 125 is not part of the 2022 rule, so in 2022 it still sums all three
            // entries.
            Assert.Equal(114.5, Value(125, new DateTime(2022, 1, 1), new DateTime(2022, 12, 31)));
        }

        [Fact]
        public void ValueForAField_OfDeclarations116To124And126To133In2022_TakesOnlyTheirOwnEntries()
        {
            // A period reaching into 2022 keeps only the entries of the declaration itself: for
            // 120 that is 10.5, and for 133 none match, giving 0.
            Assert.Equal(10.5, Value(120, new DateTime(2021, 12, 1), new DateTime(2022, 1, 31)));
            Assert.Equal(0.0, Value(133, new DateTime(2022, 1, 1), new DateTime(2022, 3, 31)));
        }

        [Fact]
        public void EntryForAField_IsTheFirstOfTheSource_OrNoneGivesZeros()
        {
            int id = -1;
            double amount = -1;
            // Source 2 has entries 2 and 3; the first of them, Id 2 with amount 4, is returned.
            Entries.FindEDPEntriesForDeclarationFieldInPeriod(120, 5, DateTime.Today, DateTime.Today, false, 2, ref id, ref amount);
            Assert.Equal((2, 4.0), (id, amount));

            // No entry has source 9, so both outputs are reset to zero rather than left at their
            // previous values.
            Entries.FindEDPEntriesForDeclarationFieldInPeriod(120, 5, DateTime.Today, DateTime.Today, false, 9, ref id, ref amount);
            Assert.Equal((0, 0.0), (id, amount));
        }
    }
}
