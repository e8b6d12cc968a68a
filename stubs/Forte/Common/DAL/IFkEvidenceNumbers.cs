// Stand-in for the maker's Forte framework (PrilaDex.Forte.Common.DAL): the evidence numbers of
// the bookkeeping's documents, which the caller of the DAL hands in.
using System;

namespace PrilaDex.Forte.Common.DAL
{
    /// <summary>
    /// Gives a document's evidence number.
    /// </summary>
    public interface IFkEvidenceNumbers
    {
        string GetNumerEwidencyjny(string docTypeShortcut, int docNumber, DateTime dataOkresuDokumentu);
    }
}
