/*
 * Declares reads of document type definitions, returned as DTOs and mostly narrowed by a short
 * year id; one call takes a user id instead.
 */
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Reads the definitions of the document types, of all years or of one.
    /// </summary>
    public interface IDocumentDefinitionRepository
    {
        IList<DocumentDefinitionDTO> ReadAllDocumentDefinitions();

        IList<DocumentDefinitionDTO> ReadDocumentDefinitions(short yearId);

        /// <summary>
        /// Picking a single definition needs the year, its shortcut and a DocumentPattern value
        /// together.
        /// </summary>
        DocumentDefinitionDTO ReadDocumentDefinition(short yearId, string documentShortcut, DocumentPattern documentPattern);

        IList<DocumentDefinitionDTO> ReadActiveDocumentDefinitions(short yearId);

        IList<DocumentDefinitionDTO> ReadActiveSimpleDocumentDefinitions(short yearId);

        IList<string> ReadDocumentDefinitionsForUser(int userId);
    }
}
