// Stand-in for the integration object's coclass DocErrors (MXDokFKForte, a COM server of the
// desktop bookkeeping program that is not rebuilt): the errors and warnings of the last document
// operation, by index, with their type (1 warning, 2 error). The stand-in's documents raise none.
using System;

namespace MXDokFKForte
{
    /// <summary>
    /// The integration object's list of document errors.
    /// </summary>
    public class DocErrors
    {
        public int Count()
        {
            return 0;
        }

        public int Type(int Index)
        {
            throw new ArgumentOutOfRangeException(nameof(Index));
        }

        public string this[int Index]
        {
            get { throw new ArgumentOutOfRangeException(nameof(Index)); }
        }
    }
}
