// Stand-in for the maker's JPK module (PrilaDex.JPK.ApplicationLayer.Interface): the declarations
// contract that the DAL implements for the JPK export.
using System;
using PrilaDex.JPK.ApplicationLayer.Domain;

namespace PrilaDex.JPK.ApplicationLayer.Interface
{
    /// <summary>
    /// The filled-in declarations that the JPK export reads, deletes and links to its JPK file.
    /// </summary>
    public interface IDeclarationRepository
    {
        bool ExistsDeclarationForPeriod(int declarationType, string declarationPeriod);

        Declaration GetDeclaration(int declarationId);

        void DeleteDeclaration(int declarationId);

        void UpdateDeclarationJPKGuid(int idDeklZest, Guid uniqueId);
    }
}
