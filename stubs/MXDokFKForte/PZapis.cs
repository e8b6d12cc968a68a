// Stand-in for the integration object's coclass PZapis (MXDokFKForte, a COM server of the desktop
// bookkeeping program that is not rebuilt): a record of a ledger document.
namespace MXDokFKForte
{
    /// <summary>
    /// The integration object's record of a document.
    /// </summary>
    public class PZapis
    {
    }
}
