/*
 * Fetches status rows for a set of document GUIDs by running a stored procedure that takes them as
 * one table-valued parameter. ReadInvoicesStatusById packs the ids into a one-column DataTable. It
 * wraps that table in a structured SqlParameter tied to the server table type, then runs the
 * procedure through a new FkApiDbContext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using PrilaDex.FK.Api.Interfaces.DTO;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class DocumentKsefElementsRepository : IKsefDocumentElementsRepository
    {
        private readonly string GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_NAME = "FK.KsefGetDocumentsStatusByList";
        private readonly string GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_PARAMETER_NAME = "@items";
        private readonly string UUID_LIST_TABLE_TYPE = "FK.UuidListType";

        public IEnumerable<KsefInvoiceStatusDTO> ReadInvoicesStatusById(IEnumerable<Guid> ids)
        {
            DataTable guids = GetInvoicesStatusByIdToDataTable(ids);
            var parameters = PrepareGetInvoicesStatusByIdParameters(guids);
            using (var context = new FkApiDbContext())
            {
                // The command text is the procedure name followed by its parameter name. ToList
                // runs the query and materializes the rows while the context is still open,
                // because the SqlQuery result is only enumerated lazily.
                return context.Database.SqlQuery<KsefInvoiceStatusDTO>
                    (GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_NAME + " " + GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_PARAMETER_NAME, parameters).ToList();
            }
        }

        /// <summary>
        /// Each id becomes one row, so duplicates are sent as duplicate rows. An empty sequence
        /// sends an empty table.
        /// </summary>
        private DataTable GetInvoicesStatusByIdToDataTable(IEnumerable<Guid> ids)
        {
            var guids = new DataTable();
            // The single Guid column has to line up with the column of the FK.UuidListType table
            // type on the server.
            guids.Columns.Add("Id", typeof(Guid));

            foreach (Guid id in ids)
            {
                DataRow row = guids.NewRow();
                row["Id"] = id;
                guids.Rows.Add(row);
            }

            return guids;
        }

        private SqlParameter[] PrepareGetInvoicesStatusByIdParameters(DataTable dataTable)
        {
            return new List<SqlParameter>
            {
                new SqlParameter()
                {
                    // Structured together with TypeName is what makes ADO.NET send the DataTable
                    // as a table-valued parameter of that named type.
                    SqlDbType = System.Data.SqlDbType.Structured,
                    ParameterName = GET_STATUS_FROM_DOCUMENTS_BY_LIST_PROCEDURE_PARAMETER_NAME,
                    TypeName = UUID_LIST_TABLE_TYPE,
                    Value = dataTable
                }
            }.ToArray();
        }
    }
}
