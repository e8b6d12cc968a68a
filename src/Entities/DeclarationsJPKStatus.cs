/*
 * Same shape as DeclarationsEStatus without the document-name string: a non-nullable JpkGuid and
 * nullable CDim_ values.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class DeclarationsJPKStatus
    {
        public Guid JpkGuid { get; set; }
        public string CDim_ReferenceNumber { get; set; }
        public DateTime? CDim_SentDate { get; set; }
        public Guid? CDim_InternalState { get; set; }
        public byte? CDim_IsConfirmed { get; set; }
    }
}
