// Stand-in for the integration object's coclass PWymiar (MXDokFKForte, a COM server of the desktop
// bookkeeping program that is not rebuilt): a dimension split of a record.
// Insert starts a new split, whose fields are kept by name as the caller sets them.
using System;
using System.Collections.Generic;

namespace MXDokFKForte
{
    /// <summary>
    /// The integration object's dimension split of a record.
    /// </summary>
    public class PWymiar
    {
        private Dictionary<string, object> fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A field of the current split, by name.</summary>
        public object this[object Index]
        {
            get { return fields.TryGetValue(Convert.ToString(Index), out var value) ? value : null; }
            set { fields[Convert.ToString(Index)] = value; }
        }

        public int Insert()
        {
            fields = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            return 1;
        }
    }
}
