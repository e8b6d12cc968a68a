/*
 * Tests DeclarationPatternsRepository: how field numbers are converted to the stored form and
 * back, and that a blank period gives pattern id 0.
 */
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Repositories;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Declarations
{
    public class DeclarationPatternsTests
    {
        private readonly DeclarationPatternsRepository repository = new DeclarationPatternsRepository();

        [Fact]
        public void FieldNumbers_AreStoredAs10TimesPlus1000_AndReadBack()
        {
            // With true, 5 is stored as 5 × 10 + 1000 = 1050; with false, (1050 − 1000) / 10 gives
            // 5 back.
            Assert.Equal(1050, repository.ConvertDeclarationField(5, true));
            Assert.Equal(5, repository.ConvertDeclarationField(1050, false));
        }

        [Fact]
        public void FieldNumbers_WithoutAnotherForm_StayAsTheyAre_AndNonPositiveGiveZero()
        {
            // With true, 1001 is returned as it is, while 1000 becomes 1000 × 10 + 1000 = 11000.
            Assert.Equal(1001, repository.ConvertDeclarationField(1001, true));
            Assert.Equal(11000, repository.ConvertDeclarationField(1000, true));
            // With false, 1055 and 5010 are returned unchanged.
            Assert.Equal(1055, repository.ConvertDeclarationField(1055, false));
            Assert.Equal(5010, repository.ConvertDeclarationField(5010, false));
            // Zero and negative numbers give 0 in both directions.
            Assert.Equal(0, repository.ConvertDeclarationField(0, true));
            Assert.Equal(0, repository.ConvertDeclarationField(-3, false));
        }

        [Fact]
        public void PatternForABlankPeriod_IsNone_WithoutTheDatabase()
        {
            // A whitespace period gives pattern id 0.
            Assert.Equal(0, repository.ReadDeclarationPatternIdForPeriod(DeclarationType.CLMDeclaration38, " "));
        }
    }
}
