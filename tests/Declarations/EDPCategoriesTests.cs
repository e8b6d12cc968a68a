/*
 * Pins the fixed category data of EDPCategoriesRepository and DeclarationTypesRepository without a
 * server: the declarations group and its children, the flat entry category list, the conversions
 * between DeclarationType values and category ids, and the range checks. In the numbers used,
 * category 1140 belongs to CLMDeclaration40 and the declaration type numbered 138 is "CLM-38",
 * while 1000 is the declaration category itself rather than a type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaDex.Common.Tools;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.Enums;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Declarations
{
    public class EDPCategoriesTests
    {
        private readonly EDPCategoriesRepository repository = new EDPCategoriesRepository();

        [Fact]
        public void Hierarchy_HasTheGroupTheDeclarationCategoryAndTheDeclarationsUnderIt()
        {
            // The whole hierarchy is read once, and the rest of the test filters it in memory.
            var all = repository.ReadAllEDPCategoriesHierarchically();
            var group = Assert.Single(repository.ReadEDPCategoriesFromParent(CategoryGroups.Declarations));

            Assert.Equal((int)EDPCategory.Declaration, group.ID);
            Assert.Equal("Deklaracja", group.Name);
            // The group's children are the five CLM categories 1138 to 1142, compared in Position
            // order.
            Assert.Equal(new[] { 1138, 1139, 1140, 1141, 1142 },
                all.Where(e => e.ParentID == group.ID).OrderBy(e => e.Position).Select(e => e.ID));
            // Every category in the declaration range carries the description of its
            // DeclarationType as its name, for example 1138 with "CLM-38".
            Assert.All(all.Where(e => repository.IsDeclarationCategory(e.ID)),
                e => Assert.Equal(repository.ReadDeclarationTypeCategory(e.ID).GetDescription(), e.Name));
        }

        [Fact]
        public void AllCategories_AreDeclarationsBelow100AndTheFiveClmOnes_ByName_WithoutTheDeclarationCategory()
        {
            var all = repository.ReadAllEDPEntryCategory();

            // The list is sorted by name, not by id: 1000 appears as "Brak" and sorts first, while
            // 999 appears as "Nieokreślona" and sorts last, so the ids come out as 1000, 1138 to
            // 1142, then 999.
            Assert.Equal(new[] { "Brak", "CLM-38", "CLM-39", "CLM-40", "CLM-41", "CLM-42", "Nieokreślona" }, all.Select(c => c.Name));
            Assert.Equal(new[] { 1000, 1138, 1139, 1140, 1141, 1142, 999 }, all.Select(c => c.Id));
        }

        [Fact]
        public void DeclarationTypesAndCategoryValues_ConvertBothWays_WithinTheExclusiveDeclarationRange()
        {
            Assert.Equal(1140, repository.ReadCategoryFromDeclarationType(DeclarationType.CLMDeclaration40));
            Assert.Equal(DeclarationType.CLMDeclaration40, repository.ReadDeclarationTypeCategory(1140));
            // None maps to 0, not to 1000. Going the other way, both bounds 1000 and 2000 give
            // None because the range excludes its ends.
            Assert.Equal(0, repository.ReadCategoryFromDeclarationType(DeclarationType.None));
            Assert.Equal(DeclarationType.None, repository.ReadDeclarationTypeCategory(1000));
            Assert.Equal(DeclarationType.None, repository.ReadDeclarationTypeCategory(2000));

            // Any value inside the declaration range collapses to EDPCategory.Declaration, while a
            // value outside it is cast unchanged, so 7 comes back as (EDPCategory)7.
            Assert.Equal(EDPCategory.Declaration, repository.ReadEDPCategoryFromValue(1141));
            Assert.Equal((EDPCategory)7, repository.ReadEDPCategoryFromValue(7));
        }

        [Fact]
        public void GroupAndDeclarationChecks_LeaveTheBoundsOut()
        {
            // 1001 and 1999 are the first and last ids inside the range. 1000 and 2000 are outside
            // it, and 2000 is not a group either.
            Assert.False(repository.IsDeclarationCategory(1000));
            Assert.True(repository.IsDeclarationCategory(1001));
            Assert.True(repository.IsDeclarationCategory(1999));
            Assert.False(repository.IsDeclarationCategory(2000));
            Assert.False(repository.IsCategoryGroup(2000));
            Assert.True(repository.IsCategoryGroup((int)CategoryGroups.Declarations));
        }

        [Fact]
        public void CategoriesFromValues_AreTheEntriesOfTheNamedCategories_AndAnUnknownNameThrows()
        {
            // The strings are category names. "Declaration" gives a single entry, 1000, under the
            // Declarations group, and a name the repository does not know raises
            // ArgumentException.
            var category = Assert.Single(repository.ReadEDPCategoryFromValues(new List<string> { "Declaration" }));

            Assert.Equal(1000, category.ID);
            Assert.Equal((int)CategoryGroups.Declarations, category.ParentID);
            Assert.Throws<ArgumentException>(() => repository.ReadEDPCategoryFromValues(new List<string> { "NoSuchCategory" }));
        }

        [Fact]
        public void DeclarationTypes_AllInEnumOrder_MainTypesUpTo100ByDescription()
        {
            // GetAll lists every DeclarationType value in enum order, each with its numeric id.
            Assert.Equal(Enum.GetValues(typeof(DeclarationType)).Cast<DeclarationType>().Select(t => (int)t), DeclarationTypesRepository.GetAll().Select(t => t.Id));
            Assert.Equal("CLM-38", DeclarationTypesRepository.GetAll().Single(t => t.Id == 138).Name);

            // Of the types up to 100, only two exist: None (0, "Brak") and -1 ("Nieokreślona").
            // They come back in description order, which puts 0 before -1.
            var main = DeclarationTypesRepository.GetAllMainTypes();
            Assert.Equal(new[] { "Brak", "Nieokreślona" }, main.Select(t => t.Name));
            Assert.Equal(new[] { 0, -1 }, main.Select(t => t.Id));
        }
    }
}
