// Stand-in for the maker's shared framework (PrilaDex.Common.SQL.DAL.DynamicDataAccess): the base
// of repositories that expose a table as an untyped query.
using System;
using System.Linq;
using PrilaDex.App.Interfaces.DynamicDataAccess;

namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    /// <summary>
    /// Keeps the table and fields given to Initialize and has the query generator build a query
    /// over them on each read.
    /// </summary>
    public abstract class DynamicDataRepository
    {
        private readonly IDynamicQueryGenerator queryGenerator;
        private string className;
        private string schemaName;
        private IDynamicPropertyData[] properties;

        protected DynamicDataRepository(IDynamicQueryGenerator queryGenerator)
        {
            this.queryGenerator = queryGenerator;
        }

        public string DataClassName { get; protected set; }

        public string DataSchemaName { get; protected set; }

        protected void Initialize(string className, string schemaName, IDynamicPropertyData[] properties)
        {
            this.className = className;
            this.schemaName = schemaName;
            this.properties = properties;
        }

        protected IQueryable GetDataQueryable()
        {
            if (properties == null)
            {
                throw new InvalidOperationException("The repository has not been initialized.");
            }
            return queryGenerator.CreateQuery(schemaName, className, properties);
        }
    }
}
