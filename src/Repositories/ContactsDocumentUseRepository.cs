/*
 * Reports every contact as unused in documents, whatever ids are passed (including null, since the
 * arguments are never read). The id list returned is always empty and no failure message text is
 * produced.
 */
using System.Collections.Generic;
using PrilaDex.Common.Business.Interfaces.ContactPerson;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class ContactsDocumentUseRepository : IContactsDocumentUseRepository
    {
        public string GetContactDeleteFailMessage(IEnumerable<int> notDeletedContactIds)
        {
            return string.Empty;
        }

        public IEnumerable<string> GetContactDeleteFailMessages(IEnumerable<int> notDeletedContactIds)
        {
            return new List<string>();
        }

        public IEnumerable<int> GetContactIdsUsedInDocuments(IEnumerable<int> contactIds)
        {
            return new List<int>();
        }
    }
}
