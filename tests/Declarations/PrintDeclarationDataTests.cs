using System;
using System.Collections.Generic;
using System.Linq;
using Lorvomex.Common.Defs;
using Lorvomex.Common.PDFCreator;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Repositories.PDFCreator;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.Interfaces.Tools;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Declarations
{
    public class PrintDeclarationDataTests
    {
        /// <summary>The caller's declaration data: declaration 7 with parent 3, 3 with none.</summary>
        private class Data : IDeclarationDataRepository
        {
            /// <summary>
            /// Public so a test can clear it and check that the ReferenceNumber entry is then
            /// dropped.
            /// </summary>
            public readonly Dictionary<int, string> ReferenceNumbers = new Dictionary<int, string> { { 3, "REF-3" }, { 7, "REF-7" } };

            /// <summary>
            /// Every declaration gets the same five fields, one for each value slot (amount, text,
            /// check, integer) and one with no value at all.
            /// </summary>
            public IEnumerable<DeclarationFieldValueDTO> ReadDeclarationFieldsValues(int declarationId) => new[]
            {
                Field(1050, 12.5, null, null, null), Field(1060, null, "tekst", null, null),
                Field(1070, null, null, (short)1, null), Field(1080, null, null, null, 44), Field(1090, null, null, null, null)
            };

            /// <summary>
            /// 7 is the child of 3; every other id, 3 included, has no parent.
            /// </summary>
            public int? ReadDeclarationParentId(int declarationId) => declarationId == 7 ? 3 : (int?)null;

            /// <summary>
            /// An unknown id gives null.
            /// </summary>
            public string ReadDeclarationReferenceNumber(int declarationId) => ReferenceNumbers.TryGetValue(declarationId, out var number) ? number : null;

            public NotesDTO ReadDeclarationNoteByIdExt(int idExt) => throw new NotSupportedException();
            public void UpdateDeclarationNote(NotesDTO notesDTO) => throw new NotSupportedException();
            public void CreateDeclarationNote(NotesDTO notesDTO) => throw new NotSupportedException();
            public void DeleteDeclarationNote(NotesDTO notesDTO) => throw new NotSupportedException();
            public IEnumerable<DeclarationDataFieldDTO> ReadDeclarationFields(long declarationId) => throw new NotSupportedException();
            public IEnumerable<DeclarationDataFieldDTO> ReadDeclarationDataFieldsInPeriod(int declarationType, DateTime startPeriod, DateTime endPeriod, int fieldNo) => throw new NotSupportedException();
            public string GetDeclarationDataXMLForReport(long declarationId) => throw new NotSupportedException();
            public string ReadDeclarationLongTextFieldValue(int declarationId, int fieldNumber) => throw new NotSupportedException();
        }

        /// <summary>The caller's declarations: declaration 7 has two attachments.</summary>
        private class Declarations : IDeclarationsRepository
        {
            /// <summary>
            /// Declaration 7 has two attachments, and the second uses DeclarationType.None so the
            /// test can check how None is described; every other id has none.
            /// </summary>
            public IList<DeclarationAttachmentDTO> ReadDeclarationAttachments(int declarationId) => declarationId != 7 ? new List<DeclarationAttachmentDTO>() : new List<DeclarationAttachmentDTO>
            {
                new DeclarationAttachmentDTO { DeclarationId = 8, DeclarationType = DeclarationType.CLMDeclaration39, DeclarationVersion = "2" },
                new DeclarationAttachmentDTO { DeclarationId = 9, DeclarationType = DeclarationType.None, DeclarationVersion = "1" }
            };

            public IQueryable<DeclarationsCardIndexDTO> ReadAll<T>() => throw new NotSupportedException();
            public IEnumerable<DeclarationDTO> ReadDeclarations(ICollection<int> declarationsIds) => throw new NotSupportedException();
            public DeclarationDTO ReadDeclaration(int declarationId) => throw new NotSupportedException();
            public IResult DeleteEDeclaration(CIdentifier identifier) => throw new NotSupportedException();
            public IResult DeleteJPKRaport(Guid guid, bool ignoreCancellingErrors) => throw new NotSupportedException();
            public int GetLastConfirmedDeclarationId(DeclarationType declarationType, DateTime period) => throw new NotSupportedException();
            public int GetIdConfirmedDeclarationForTimePeriod(DeclarationType declarationType, DateTime period) => throw new NotSupportedException();
            public void SaveEDeclarationStatus(int declarationId, int declarationState) => throw new NotSupportedException();
        }

        private static DeclarationFieldValueDTO Field(int number, double? amount, string text, short? check, int? integer)
        {
            // Only the number, which is passed in both the first and third positions, and the four
            // value slots vary; the other constructor arguments are fixed.
            return new DeclarationFieldValueDTO(number, 7, number, null, amount, text, check, integer, null, 99, "x", "y", 1, null, null, null, 0);
        }

        private static PrintDeclarationDataRepository Repository(Data data = null)
        {
            return new PrintDeclarationDataRepository(new Declarations(), data ?? new Data());
        }

        [Fact]
        public void FieldValues_AreNamedByFieldNumber_WithTheParentsReferenceNumberLast()
        {
            // Declaration 7 has parent 3, so the reference number comes from 3.
            var values = Repository().GetDeclarationFieldsValues(new DeclarationToPrint { DeclarationId = 7 }).ToList();

            Assert.Equal(new[] { "1050", "1060", "1070", "1080", "1090", "ReferenceNumber" }, values.Select(v => v.Name));
            // Each value keeps the type of the slot it came from: double, string, short, int, and
            // null for the field with no slot set.
            Assert.Equal(new object[] { 12.5, "tekst", (short)1, 44, null, "REF-3" }, values.Select(v => v.Value));
        }

        [Fact]
        public void ReferenceNumber_IsTheDeclarationsOwnWithoutAParent_AndLeftOutWhenThereIsNone()
        {
            var data = new Data();
            // Declaration 3 has no parent, so its own number is used, which is also "REF-3".
            Assert.Equal("REF-3", Repository(data).GetDeclarationFieldsValues(new DeclarationToPrint { DeclarationId = 3 }).Last().Value);

            data.ReferenceNumbers.Clear();
            // When no reference number is found, the entry is left out rather than added with a
            // null value.
            Assert.DoesNotContain("ReferenceNumber", Repository(data).GetDeclarationFieldsValues(new DeclarationToPrint { DeclarationId = 7 }).Select(v => v.Name));
        }

        [Fact]
        public void Attachments_ArePrintRequestsWithTheTypesDescription()
        {
            var attachments = Repository().GetDeclarationAttachments(new DeclarationToPrint { DeclarationId = 7 });

            // The type is replaced by its description, so CLMDeclaration39 becomes "CLM-39" and
            // None becomes "Brak"; the id and version pass through unchanged.
            Assert.Equal(new[] { (8, "CLM-39", "2"), (9, "Brak", "1") },
                attachments.Select(a => (a.DeclarationId, a.DeclarationType, a.DeclarationVersion)));
        }
    }
}
