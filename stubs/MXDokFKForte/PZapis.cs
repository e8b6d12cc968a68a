// Stand-in for the integration object's coclass PZapis (MXDokFKForte, a COM server of the desktop
// bookkeeping program that is not rebuilt): a record of a ledger document.
// Insert starts a new record (with a new dimension split), whose fields are kept by name as the
// caller sets them.
using System;
using System.Collections.Generic;

namespace MXDokFKForte
{
    /// <summary>
    /// The integration object's record of a document.
    /// </summary>
    public class PZapis
    {
        private Dictionary<string, object> fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        private PWymiar wymiar = new PWymiar();

        /// <summary>A field of the current record, by name.</summary>
        public object this[object Index]
        {
            get { return fields.TryGetValue(Convert.ToString(Index), out var value) ? value : null; }
            set { fields[Convert.ToString(Index)] = value; }
        }

        public int Insert()
        {
            fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            wymiar = new PWymiar();
            return 1;
        }

        /// <summary>The dimension split of the current record.</summary>
        public PWymiar Wymiar
        {
            get { return wymiar; }
        }
    }
}
