// Stand-in for the maker's common documents client (PrilaDex.CommonDocuments.Client): the client
// of the common documents service, which is not here.
using System;
using Lorvomex.Common.Defs;

namespace PrilaDex.CommonDocuments.Client
{
    /// <summary>
    /// Calls of the common documents service. No such service runs here: nothing is sent and no
    /// result comes back (null).
    /// </summary>
    public static class ClientFacade
    {
        public static IResult DeleteDeclaration(CIdentifier identifier)
        {
            return null;
        }

        public static IResult RemoveDocument(Guid guid, bool ignoreCancellingErrors)
        {
            return null;
        }
    }
}
