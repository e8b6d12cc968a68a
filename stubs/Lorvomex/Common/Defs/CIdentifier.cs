// Stand-in for the program's common definitions (Lorvomex.Common.Defs): the identifier of a
// document in the common documents service.
namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Identifies a document (here an e-declaration) in the common documents service.
    /// </summary>
    public class CIdentifier
    {
    }
}
