// Stand-in for the maker's shared framework (PrilaDex.Common.Business.Interfaces.ContactPerson):
// the use of contact persons in the module's documents.
using System.Collections.Generic;

namespace PrilaDex.Common.Business.Interfaces.ContactPerson
{
    public interface IContactsDocumentUseRepository
    {
        string GetContactDeleteFailMessage(IEnumerable<int> notDeletedContactIds);

        IEnumerable<string> GetContactDeleteFailMessages(IEnumerable<int> notDeletedContactIds);

        IEnumerable<int> GetContactIdsUsedInDocuments(IEnumerable<int> contactIds);
    }
}
