// Stand-in for the integration object's coclass BtDatabase (MXDokFKForte, a COM server of the
// desktop bookkeeping program that is not rebuilt): a firm's database as the object opens it.
// Open records the connection and the user, IsOpen answers whether Open was called, ErrorDesc is
// empty. The interfaces of the type library are declared in src/MXDokFKForte/MXDokFkForte_TLB.cs.
using System;

namespace MXDokFKForte
{
    /// <summary>
    /// The integration object's database.
    /// </summary>
    public class BtDatabase
    {
        /// <summary>The connection the object was opened with.</summary>
        public string Path { get; private set; }

        /// <summary>The user the object was opened for.</summary>
        public string User { get; private set; }

        /// <summary>The password (or session token) the object was opened with.</summary>
        public string Password { get; private set; }

        public void Open(string bstrPath, string bstrUser, string bstrPassword = "")
        {
            Path = bstrPath;
            User = bstrUser;
            Password = bstrPassword;
        }

        public int IsOpen()
        {
            return Path != null ? 1 : 0;
        }

        /// <summary>
        /// The error mode of the type library (ErrorModeType, declared in src beside the
        /// interfaces, which this project can't see), kept as it is given.
        /// </summary>
        public Enum ErrorMode { get; set; }

        public string ErrorDesc
        {
            get { return string.Empty; }
        }

        public DateTime CurrentDate { get; set; }
    }
}
