namespace PrilaDex.FK.Api.DAL.Consts
{
    /// <summary>
    /// Kept below SQL Server's 2100-parameter cap; a list of 4500 values needs three batches of at
    /// most 2000.
    /// </summary>
    static class SqlLimits
    {
        /// <summary>
        /// Maksymalna liczba parametrów które mozna uzyc w zapytaniaz sql, limit wynika z sql server (2100), ograniczenie ze wzgledu na komparacje do werkji innych sql
        /// </summary>
        public const int MaxSqlQueryParameters = 2000;
    }
}
