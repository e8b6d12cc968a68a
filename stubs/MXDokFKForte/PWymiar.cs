// Stand-in for the integration object's coclass PWymiar (MXDokFKForte, a COM server of the desktop
// bookkeeping program that is not rebuilt): a dimension split of a record.
namespace MXDokFKForte
{
    /// <summary>
    /// The integration object's dimension split of a record.
    /// </summary>
    public class PWymiar
    {
    }
}
