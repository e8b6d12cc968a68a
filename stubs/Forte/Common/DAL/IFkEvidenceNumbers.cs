// Stand-in for the desktop program's shared code (PrilaDex.Forte.Common.DAL): builds the
// registration (evidence) number of an FK document; the caller of the DAL hands it in.
using System;

namespace PrilaDex.Forte.Common.DAL
{
    public interface IFkEvidenceNumbers
    {
        /// <summary>Registration number of the document with this shortcut, number and period date.</summary>
        string GetNumerEwidencyjny(string skrot, int numer, DateTime dataokr);
    }
}
