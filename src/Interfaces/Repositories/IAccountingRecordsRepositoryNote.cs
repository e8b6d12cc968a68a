using PrilaDex.FK.Api.BusinessLayer.Entities;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Reads, creates, updates and deletes the note of an accounting record.
    /// </summary>
    public interface IAccountingRecordsRepositoryNote
    {
        NotesDTO ReadNote(int idExt);

        void UpdateNote(NotesDTO notesDTO);

        void CreateNote(NotesDTO notesDTO);

        void DeleteNote(NotesDTO notesDTO);
    }
}
