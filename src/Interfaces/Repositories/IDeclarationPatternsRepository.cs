/*
 * Contract for declaration pattern lookups. It reads all patterns, finds the pattern id for a type
 * and a period string, and reads a field's type, definition and extended properties by pattern id
 * and field number.
 */
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Declaration patterns (forms) and their fields.
    /// </summary>
    public interface IDeclarationPatternsRepository
    {
        IEnumerable<DeclarationPatternDTO> ReadAll();

        /// <summary>
        /// The period is passed as a string, not a DateTime.
        /// </summary>
        int ReadDeclarationPatternIdForPeriod(DeclarationType declarationType, string period);

        DeclarationFieldType ReadDeclarationFieldType(int DeclarationPatternId, int fieldNo);

        int ConvertDeclarationField(int fieldNo, bool toSave);

        DeclarationPatternFieldDTO ReadDeclarationField(int DeclarationPatternId, int fieldNo);

        DeclarationType ReadDeclarationType(int idx);

        string GetExtendedProperties(int DeclarationPatternId, int fieldNo);
    }
}
