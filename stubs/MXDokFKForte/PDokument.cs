// Stand-in for the integration object's coclass PDokument (MXDokFKForte, a COM server of the
// desktop bookkeeping program that is not rebuilt): a ledger document opened on a year's buffer.
// It holds no documents: it opens on an open database and keeps the id it is given.
// Its fields are kept by name as the caller sets them, Zapis is the record being written, and
// Validate and Insert accept the document (1) without storing it.
using System;
using System.Collections.Generic;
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

        private readonly Dictionary<string, object> fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        private readonly PZapis zapis = new PZapis();

        /// <summary>A field of the document header, by name.</summary>
        public object this[object Index]
        {
            get { return fields.TryGetValue(Convert.ToString(Index), out var value) ? value : null; }
            set { fields[Convert.ToString(Index)] = value; }
        }

        /// <summary>The record being written.</summary>
        public PZapis Zapis
        {
            get { return zapis; }
        }

        public int Insert()
        {
            return 1;
        }

        public int Validate()
        {
            return 1;
        }
    }
}
