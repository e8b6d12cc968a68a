/*
 * Contract for the stored data of one filled-in declaration. It reads, creates, updates and
 * deletes its note, and reads its field values, fields, long-text field, reference number, parent
 * id and report XML. It also reads the fields of a declaration type across a period.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The data of a filled-in declaration: notes, field values, long texts, reference number and
    /// parent.
    /// </summary>
    public interface IDeclarationDataRepository
    {
        NotesDTO ReadDeclarationNoteByIdExt(int idExt);

        void UpdateDeclarationNote(NotesDTO notesDTO);

        void CreateDeclarationNote(NotesDTO notesDTO);

        void DeleteDeclarationNote(NotesDTO notesDTO);

        IEnumerable<DeclarationFieldValueDTO> ReadDeclarationFieldsValues(int declarationId);

        /// <summary>
        /// Takes a long id, while the other per-declaration reads take an int; an int widens to
        /// long implicitly, but a long needs a cast going the other way.
        /// </summary>
        IEnumerable<DeclarationDataFieldDTO> ReadDeclarationFields(long declarationId);

        IEnumerable<DeclarationDataFieldDTO> ReadDeclarationDataFieldsInPeriod(int declarationType, DateTime startPeriod, DateTime endPeriod, int fieldNo);

        string GetDeclarationDataXMLForReport(long declarationId);

        string ReadDeclarationLongTextFieldValue(int declarationId, int fieldNumber);

        string ReadDeclarationReferenceNumber(int declarationId);

        int? ReadDeclarationParentId(int declarationId);
    }
}
