// Stand-in for the integration object's coclass PDokument (MXDokFKForte, a COM server of the
// desktop bookkeeping program that is not rebuilt): a ledger document opened on a year's buffer.
// It holds no documents: it opens on an open database and keeps the id it is given.
using System.Xml.Linq;

namespace MXDokFKForte
{
    /// <summary>
    /// The integration object's ledger document.
    /// </summary>
    public class PDokument
    {
        private int id;

        public int Open(string Sel, BtDatabase Firma)
        {
            return Firma != null ? Firma.IsOpen() : 0;
        }

        public int GetByID(int ID)
        {
            id = ID;
            return 1;
        }

        /// <summary>The XML of the loaded document: its id only, as the stand-in holds no data.</summary>
        public string GiveXML(int Validate)
        {
            return new XElement("DOKUMENT", new XElement("id", id)).ToString();
        }
    }
}
