/*
 * Gathers what is needed to print a declaration: its field values, each keyed by its field number
 * string, plus a reference number, and its attachments as further printable declarations. Both
 * methods use only the DeclarationId of the given DeclarationToPrint. The two repositories they
 * read from are supplied through the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.Common.Tools;
using Lorvomex.Common.PDFCreator;


namespace PrilaDex.FK.Api.DAL.Repositories.PDFCreator
{
    public class PrintDeclarationDataRepository : IPrintDeclarationDataRepository
    {
        private readonly IDeclarationsRepository declarationsRepository;
        private readonly IDeclarationDataRepository dataRepository;

        /// <summary>
        /// Key under which the reference number is appended to the field values.
        /// </summary>
        private const string _ReferenceNumber = "ReferenceNumber";

        public PrintDeclarationDataRepository(IDeclarationsRepository declarationsRepository, IDeclarationDataRepository dataRepository)
        {
            this.declarationsRepository = declarationsRepository;
            this.dataRepository = dataRepository;
        }

        public IEnumerable<DeclarationFieldValue> GetDeclarationFieldsValues(DeclarationToPrint d2p)
        {
            var values = dataRepository.ReadDeclarationFieldsValues(d2p.DeclarationId);

            var result = new List<DeclarationFieldValue>();

            foreach (var value in values)
            {
                object fieldValue = value.GetValue();
                string name = value.GetFieldNumberString();
                result.Add(new DeclarationFieldValue(name, fieldValue));
            }
            
            // A missing parent id becomes 0 through GetValueOrDefault, so the declaration's own id
            // is used instead; with parent 17 the reference number of declaration 17 is read.
            var parent = dataRepository.ReadDeclarationParentId(d2p.DeclarationId).GetValueOrDefault();
            var referenceNumber = dataRepository.ReadDeclarationReferenceNumber(parent > 0 ? parent : d2p.DeclarationId);
            // When no reference number is found, the result holds only the field values.
            if (referenceNumber != null)
            {
                result.Add(new DeclarationFieldValue(
                    _ReferenceNumber,
                    referenceNumber));
            }

            return result;
        }

        /// <summary>
        /// Maps each attachment to a DeclarationToPrint, turning its type into the text given by
        /// GetDescription; ToList fills the list before returning.
        /// </summary>
        public IList<DeclarationToPrint> GetDeclarationAttachments(DeclarationToPrint d2p)
        {
            return declarationsRepository.ReadDeclarationAttachments(d2p.DeclarationId)
                .Select(a => new DeclarationToPrint
                {
                    DeclarationId = a.DeclarationId,
                    DeclarationType = a.DeclarationType.GetDescription(),
                    DeclarationVersion = a.DeclarationVersion
                }).ToList();
        }
    }
}
