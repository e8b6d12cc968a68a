/*
 * Row with a non-nullable Guid. Each CDim_ member is nullable or a string, so any of them may be
 * absent, and CDim_IsConfirmed is a nullable byte rather than a bool.
 */
using System;

namespace PrilaDex.FK.Api.DAL.Entities
{
    public class DeclarationsEStatus
    {
        public Guid EDeclarationGuid { get; set; }
        public string CDim_ReferenceNumber { get; set; }
        public DateTime? CDim_SentDate { get; set; } 
        public Guid? CDim_InternalState { get; set; }
        public string CDim_DocumentNameToModulesRecognition { get; set; }
        public byte? CDim_IsConfirmed { get; set; }
    }
}
