// Stand-in for the program's PDF creator (Lorvomex.Common.PDFCreator): a declaration to be
// printed to PDF.
namespace Lorvomex.Common.PDFCreator
{
    /// <summary>
    /// The declaration to print: its id, its type as text and its form version.
    /// </summary>
    public class DeclarationToPrint
    {
        public int DeclarationId { get; set; }
        public string DeclarationType { get; set; }
        public string DeclarationVersion { get; set; }
    }
}
