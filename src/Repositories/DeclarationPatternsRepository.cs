/*
 * Reads declaration patterns from FK.DEKL and their field definitions from fk.POLADEKL. It does
 * this by appending WHERE clauses to two fixed SELECT texts, whose column aliases match the DTO
 * property names that SqlQuery maps onto. Field numbers given by callers pass through
 * ConvertDeclarationField before field lookups, so a short number is matched against its stored
 * form. Each query method opens and disposes its own context.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DeclarationPatternsRepository : IDeclarationPatternsRepository
    {
        #region Prywatne

        private const string patternSql = @"SELECT
             CONVERT(INT, idx) AS PatternId
            ,typDekl AS DeclarationType
            ,nazwa AS Name
            ,wzor AS Pattern
            ,poczatek AS BeginDate
            FROM FK.DEKL";

        private const string fieldSql = @"SELECT 
           CONVERT(INT, id) AS Id
           ,IdDekl AS DeclarationPatternId
           ,nrpola AS Number
           ,typ AS Type
           ,atrybut AS Attribute
           ,makro AS Macro
           ,ExtendedProperties as ExtendedProperties 
           FROM fk.POLADEKL";

        // od tego numeru pola zaczynaja sie numery pol w DEKL
        private static int minFieldNoDEKL = 1000;
        // od tego numeru zaczynaja sie numery pol o dodatkowych wlasciwosciach z pliku wzorca (w klasie PolaDekl z kolumna Rozszerzone = 1)
        private static int minFieldNoEXTDEKL = 5000;

        #endregion Prywatne

        public IEnumerable<DeclarationPatternDTO> ReadAll()
        {
            using var context = new FkApiDbContext();

            return context.Database.SqlQuery<DeclarationPatternDTO>(patternSql).ToList();
        }

        public int ReadDeclarationPatternIdForPeriod(DeclarationType declarationType, string period)
        {
            if (string.IsNullOrWhiteSpace(period)) return 0;

            using var context = new FkApiDbContext();

            // Picks the newest pattern of the type that starts on or before the first day of the
            // period. A period "YYYY-MM" loses its dash and gains "01", giving "YYYYMM01", which
            // style 112 reads as yyyymmdd. The DESC order on poczatek puts the latest matching
            // start first.
            var sql = patternSql + string.Format(" WHERE typDekl={0} AND poczatek <= CONVERT(datetime, concat(replace(@period, '-', ''),'01'), 112) ORDER BY typDekl, poczatek DESC",
                    (int)declarationType);

            var pattern = context.Database.SqlQuery<DeclarationPatternDTO>(sql,
                    new System.Data.SqlClient.SqlParameter("@period", period)).FirstOrDefault();

            // The result is 0 both for a blank period and when no pattern starts early enough.
            return pattern?.PatternId ?? 0;
        }

        public DeclarationFieldType ReadDeclarationFieldType(int DeclarationPatternId, int fieldNo)
        {
            var convertedFieldNo = ConvertDeclarationField(fieldNo, true);

            using var context = new FkApiDbContext();

            var sql = string.Format("{0} WHERE IdDekl={1} AND nrpola={2}", fieldSql, DeclarationPatternId, convertedFieldNo);
            var field = context.Database.SqlQuery<DeclarationPatternFieldDTO>(sql).FirstOrDefault();

            // A missing field gives -1, which is cast to DeclarationFieldType whether or not the
            // enum defines it.
            return (DeclarationFieldType)(field?.Type ?? -1);
        }

        /// <summary>
        /// With toSave, a short number is stored as fieldNo*10+1000, so 5 becomes 1050, while
        /// numbers above 1000 are kept; exactly 1000 is treated as short and becomes 11000. Without
        /// toSave, 1050 turns back into (1050-1000)/10 = 5. Numbers ending in a non-zero digit,
        /// such as 1053, or above 5000 are returned unchanged. Zero or negative input gives 0 in
        /// both directions.
        /// </summary>
        public int ConvertDeclarationField(int fieldNo, bool toSave)
        {
            if (fieldNo <= 0) return 0;

            if (toSave)
            {
                if (fieldNo > minFieldNoDEKL) return fieldNo;
                else return fieldNo * 10 + minFieldNoDEKL;
            }
            else // !toSave
            {
                if (fieldNo > minFieldNoEXTDEKL || fieldNo % 10 > 0) return fieldNo;
                else return (fieldNo - minFieldNoDEKL) / 10;
            }
        }

        public DeclarationPatternFieldDTO ReadDeclarationField(int DeclarationPatternId, int fieldNo)
        {
            var convertedFieldNo = ConvertDeclarationField(fieldNo, true);

            using var context = new FkApiDbContext();

            var sql = string.Format("{0} WHERE IdDekl={1} AND nrpola={2}", fieldSql, DeclarationPatternId, convertedFieldNo);
            return context.Database.SqlQuery<DeclarationPatternFieldDTO>(sql).FirstOrDefault();
        }

        public DeclarationType ReadDeclarationType(int idx)
        {
            using var context = new FkApiDbContext();

            var sql = string.Format("{0} WHERE idx={1}", patternSql, idx);
            var item = context.Database.SqlQuery<DeclarationPatternDTO>(sql).FirstOrDefault();

            // A missing idx yields DeclarationType.Undefined instead of null.
            return item?.DeclarationType ?? DeclarationType.Undefined;
        }

        public string GetExtendedProperties(int DeclarationPatternId, int fieldNo)
        {
            return "";
        }
    }
}
