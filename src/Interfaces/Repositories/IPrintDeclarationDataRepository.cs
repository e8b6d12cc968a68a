using System.Collections.Generic;
using Lorvomex.Common.PDFCreator;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// What a declaration needs to be printed to PDF: its field values and its attachments.
    /// </summary>
    public interface IPrintDeclarationDataRepository
    {
        IEnumerable<DeclarationFieldValue> GetDeclarationFieldsValues(DeclarationToPrint d2p);

        IList<DeclarationToPrint> GetDeclarationAttachments(DeclarationToPrint d2p);
    }
}
