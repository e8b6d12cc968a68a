/*
 * Reads, updates, inserts and deletes note rows in the FK.AMText table with raw SQL, and each call
 * opens and disposes its own FkApiDbContext. Read, update and delete find rows by idExt with typ
 * fixed at 15, while insert takes typ from the DTO. Update and insert share the five-parameter
 * array built by CreateSqlParameters.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class AccountingRecordsRepositoryNote : IAccountingRecordsRepositoryNote
    {
        public NotesDTO ReadNote(int idExt)
        {
               using (var dbContext = new FkApiDbContext())
            {  
                // FirstOrDefault gives null when no typ 15 row has this idExt. If several rows
                // match, only the first one the server returns is mapped, because there is no
                // ORDER BY.
                return dbContext.Database.SqlQuery<NotesDTO>(@"SELECT * FROM FK.AMText WHERE idExt = @idExt AND typ=15", new SqlParameter("@idExt", idExt)).FirstOrDefault();
            }
        }
        public void UpdateNote(NotesDTO notesDTO)
        {
            using (var dbContext = new FkApiDbContext())
            {
                // Only dane and pole change. The statement refers to @dane, @pole and @idExt, so
                // the @rokId and @typ parameters in the shared array are not referenced here.
                var sql = @"UPDATE FK.AMText SET dane = @dane, pole = @pole WHERE idExt = @idExt AND typ=15";

                var parameters = CreateSqlParameters(notesDTO);

                dbContext.Database.ExecuteSqlCommand(sql, parameters);
            }
        }

        public void CreateNote(NotesDTO notesDTO)
        {
            using (var dbContext = new FkApiDbContext())
            {
                // typ is written from the DTO. A note inserted with any typ other than 15 is not
                // found by ReadNote, UpdateNote or DeleteNote.
                var sql = @"INSERT INTO FK.AMText (rokId, typ, idExt, pole, dane) VALUES(@rokId, @typ, @idExt, @pole, @dane);";
                    
                var parameters = CreateSqlParameters(notesDTO);

                dbContext.Database.ExecuteSqlCommand(sql, parameters);
            }
        }

        public void DeleteNote(NotesDTO notesDTO)
        {
            using (var dbContext = new FkApiDbContext())
            {
                // Removes every typ 15 row with this idExt. Only idExt is read from the DTO.
                var sql = @"DELETE FROM FK.AMText WHERE idExt = @idExt AND typ=15";

                var parameter = new SqlParameter("@idExt", notesDTO.idExt);

                dbContext.Database.ExecuteSqlCommand(sql, parameter);
            }
        }

        #region Private
        /// <summary>
        /// Gives each column an explicit SqlDbType, so the server types stay the same whatever CLR
        /// type the DTO property holds.
        /// </summary>
        private SqlParameter[] CreateSqlParameters(NotesDTO notesDTO)
        {
            return new SqlParameter[]
            {
                new SqlParameter("@rokId", SqlDbType.Int) { Value = notesDTO.rokId },
                new SqlParameter("@typ", SqlDbType.SmallInt) { Value = notesDTO.typ },
                new SqlParameter("@idExt", SqlDbType.Int) { Value = notesDTO.idExt },
                new SqlParameter("@pole", SqlDbType.SmallInt) { Value = notesDTO.pole },
                new SqlParameter("@dane", SqlDbType.VarChar) { Value = notesDTO.dane },
            };
        }

        #endregion
    }
}
