using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories.Contractors;


namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class ContractorRepository : IContractorRepository
    {
        #region Queries
        /// <summary>
        /// TOP(10) caps every query built on this text, including the NIP searches, at ten rows.
        /// Callers never see more, even when more rows match. Callers append a WHERE clause to this
        /// text.
        /// </summary>
        private const string baseSql = "SELECT TOP(10)\r\n            c.Id,\r\n            e.Position,\r\n            c.Name,\r\n\t\t\tc.PESEL,\r\n            c.NIP as EvidenceNumber,\r\n\t\t\tc.VIES as Vies,\r\n\t\t\tc.NIP_UE as EvidenceNumberUE\r\n            FROM SSCommon.STContractors c\r\n            INNER JOIN SSCommon.STElements e\r\n            ON c.MainElement = e.Guid";
        /// <summary>
        /// Rows from this table carry IsIncidental = 1 so they can be told apart from regular
        /// contractors in the same Contractor type. The selected column aliases must match
        /// Contractor property names for SqlQuery to map them.
        /// </summary>
        private const string incBaseSql = "SELECT TOP(10)\r\n            id AS Id,\r\n            nip AS EvidenceNumber,\r\n            nazwa AS Name,\r\n            CAST(1 AS bit) AS IsIncidental\r\n            FROM [FK].[khjednokrotni]";
        #endregion

        /// <summary>
        /// Ustala nazwe kontrahenta na podstawie wskaźnika lub uchwytu do pozycji.
        /// </summary>
        /// <param name="id">Wskaźnik lub uchwyt do pozycji.</param>
        public string ReadContractorNameByPosition(int id)
        {
            // The same @id is compared with the position in the contractors view and with the Id
            // of one-off contractors. If both match, UNION ALL returns both rows and
            // FirstOrDefault keeps whichever comes first. Returns null when neither matches.
            string sql = @"SELECT ssk.nazwa AS nazwa FROM [SSCommon].[vContractorsPositions] ssk WHERE ssk.pozycja = @id 
                                UNION ALL
                                SELECT khj.nazwa AS nazwa FROM [FK].[khjednokrotni] khj WHERE khj.Id  = @id";

            var parameters = CreateSqlParametersForContractorName(id);

            using (FkApiDbContext db = new FkApiDbContext())
            {
                return db.Database.SqlQuery<string>(sql, parameters).FirstOrDefault();
            }
        }

        /// <summary>
        /// Tworzy tablice parametrów SQL
        /// </summary>
        private SqlParameter[] CreateSqlParametersForContractorName(int id)
        {
            // A new array is built on every call. A SqlParameter cannot be attached to two
            // commands at once, so this array must not be cached and reused.
            return new SqlParameter[]
            {
                 new SqlParameter("@id", id)
            };
        }

        /// <summary>
        /// Metoda odczytuje informacje (<see cref="Contractor"/>) o kontrahencie powiązanym z określonym elementem.
        /// </summary>
        /// <param name="id">Id elementu z którym związany jest kontrahent (<c>MainElement</c>)</param>
        /// <returns>Obiekt typu <see cref="Contractor"/>.</returns>
        public Contractor ReadContractor(int id)
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // Filters on the contractor Id, not on e.Position. Returns null when nothing is
                // found.
                return db.Database.SqlQuery<Contractor>($"{baseSql} WHERE c.Id = @id", new SqlParameter("id", id)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Metoda odczytuje informacje (<see cref="Contractor"/>) kontrahenta jednorazowego o określonym Id (cecha wirtualna) dla określonego roku.
        /// </summary>
        /// <param name="id">Identyfikator cechy wirtualnej kontrahent jenorazowy.</param>
        /// <param name="yearId">Identyfikator roku księgowego.</param>
        /// <returns>Obiekt typu <see cref="Contractor"/>.</returns>
        public Contractor ReadIncidentalContractor(int id, short yearId)
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // Both the id and the accounting year must match. The same id in another year is
                // not found.
                return db.Database.SqlQuery<Contractor>($"{incBaseSql} WHERE id = @id AND rokId = @yearId", new SqlParameter("id", id), new SqlParameter("yearId", yearId)).FirstOrDefault();
            }
        }

        /// <summary>
        /// Metoda odczytuje informacje (<see cref="Contractor"/>) o kontrahencie powiązanym z określonym elementem po pozycji.
        /// </summary>
        /// <param name="position">Pozycja kontrahenta.</param>
        /// <returns>Obiekt typu <see cref="Contractor"/>.</returns>
        public Contractor ReadContractorByPosition(int position)
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // Returns the first matching row, or null if there is none.
                return db.Database.SqlQuery<Contractor>($"{baseSql} WHERE e.Position = @position", new SqlParameter("position", position)).FirstOrDefault();
            }
        }


        /// <summary>
        /// Metoda odczytuje listę kontrahentów zawierających w numerze NIP wartość określoną przez parametr <paramref name="nip"/>.
        /// </summary>
        /// <param name="nip">Część numeru NIP.</param>
        /// <returns>Lista obiektów typu <see cref="Contractor"/>.</returns>
        public IEnumerable<Contractor> ReadContractorsByNip(string nip)
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // Hyphens are removed from the stored NIP and from the argument. A null nip gives
                // the pattern "%%", which matches every row up to the TOP(10) limit. A '%' or '_' in
                // the input acts as a LIKE wildcard.
                return db.Database.SqlQuery<Contractor>($"{baseSql} WHERE REPLACE(NIP, '-', '') LIKE @nip", new SqlParameter("nip", "%" + nip?.Replace("-", "") + "%")).ToList();
            }
        }

        /// <summary>
        /// Metoda odczytuje listę kontrahentów zawierających w numerze NIP wartość określoną przez parametr <paramref name="nip"/> dla określonego roku.
        /// </summary>
        public IEnumerable<Contractor> ReadIncidentalContractorsByNip(string nip, short yearId)
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // Same substring rules as ReadContractorsByNip, limited to the given accounting
                // year and to ten rows.
                return db.Database.SqlQuery<Contractor>($"{incBaseSql} WHERE REPLACE(nip, '-', '') LIKE @nip AND rokId = @yearId", new SqlParameter("nip", "%" + nip?.Replace("-", "") + "%"), new SqlParameter("yearId", yearId)).ToList();
            }
        }
    }
}
