// Stand-in for the maker's JPK module (PrilaDex.JPK_SF.Interfaces.Repositories): the declaration
// parameters contract that the DAL implements.
using System.Xml.Linq;

namespace PrilaDex.JPK_SF.Interfaces.Repositories
{
    /// <summary>
    /// Reads and writes the declaration parameters as one XML document.
    /// </summary>
    public interface IDeclarationParametersRepository
    {
        XDocument ReadDeclarationParameters();

        void UpdateDeclarationParameters(string xmlParameters);
    }
}
