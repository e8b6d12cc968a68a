/*
 * Holds an import profile's directories, file mask and templates as strings, plus short-typed
 * switches such as DeleteAfterImport, with no logic linking them.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// Settings of an import profile.
    /// </summary>
    public class ImportProfileDTO
    {
        public int Id { get; set; }
        public string ProfileName { get; set; }
        public string User { get; set; }
        public string DataDirectory { get; set; }
        public string FileMask { get; set; }
        public string Template { get; set; }
        public string ReturnDirectory { get; set; }
        public string ArchiveDirectory { get; set; }
        /// <summary>
        /// These switches are short, not bool, so any short value fits. The class gives them no
        /// meaning, and each starts at zero.
        /// </summary>
        public short ConfirmToArchive { get; set; }
        public short DeleteAfterImport { get; set; }
        public short IsTemplate { get; set; }
        public short AutoCheck { get; set; }
        public string XsltTemplate { get; set; }
        public short IsViaPWF { get; set; }
    }
}
