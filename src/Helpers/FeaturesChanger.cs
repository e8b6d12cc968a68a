/*
 * Marks a filtered set of accounting records and runs feature-change stored procedures against
 * them under one per-request identifier. Prepare4Changes must run first. It creates the request
 * id, the database context and an open connection, and runs the prepare procedure. It then copies
 * the Id and YearId of each matching record into ##FKWorkOnFeatures under that id.
 * CheckKsiegiOnFeatures, AssignFeatures and Dispose pass the same id to their procedures, and
 * Dispose then releases the context and connection.
 */
using PrilaDex.App.Interfaces;
using PrilaDex.Database.Interfaces;
using PrilaDex.FK.Api.Interfaces.CardIndex;
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Data.Entity;
using System.Data.Common;

namespace PrilaDex.FK.Api.DAL.Helpers
{
	public class FeaturesChanger : IDisposable
	{
		private IConnectionStringProvider connectionStringProvider;
		private IAccountingRecordsCardIndexFilterManager filterManager;

		private SqlConnection connection;

		private FkApiDbContext ctx;
		/// <summary>
		/// Guid.Empty means Prepare4Changes has not run. Each public method tests it before using
		/// ctx, which is null until then.
		/// </summary>
		private Guid requestId = Guid.Empty;

		public FeaturesChanger(IConnectionStringProvider connectionStringProvider, IAccountingRecordsCardIndexFilterManager filterManager)
		{
			this.connectionStringProvider = connectionStringProvider;
			this.filterManager = filterManager;
		}

		public void Prepare4Changes(string filter, IUniqueElement owner)
		{
			requestId = Guid.NewGuid();
			ctx = new FkApiDbContext();
			// This connection stays open in a field until Dispose, while the insert below goes
			// through ctx instead.
			connection = new SqlConnection(connectionStringProvider.ConnectionString);
			var command = new SqlCommand();
			command.CommandText = "exec [FK].[fk_WorkOnFeaturesPrepare]";
			command.Connection = connection;
			command.CommandType = System.Data.CommandType.Text;
			connection.Open();
			command.ExecuteNonQuery();

			var parameters = filterManager.GetQueryParametersFor(owner);
			// The request id is written into the SQL text in the same "B" format that later
			// procedure parameters use, so those procedures can match these rows. The filter text
			// is appended after WHERE unchanged.
			ctx.Database.ExecuteSqlCommand("INSERT INTO ##FKWorkOnFeatures (requestId, recordId, yearId) SELECT distinct '" + RequestId2String(requestId) + "', Id, YearId FROM [FK].[AccountingRecordsCardIndexView] (@showOffsetAccounts,@showRecordFeatures,@uniqueId, @sessionId) WHERE " + filter.ToString(),
				parameters.Select(p => new SqlParameter(p.Item1, p.Item2)).ToArray()
				);
		}
		
		/// <summary>
		/// Checek ksiegi on features
		/// </summary>
		/// <remarks>
		/// Method executed query after executing predicat. If the result was false in the middle method return false
		/// </remarks>
		/// <param name="features">features</param>
		/// <returns></returns>
		public bool CheckKsiegiOnFeatures(long[] features)
		{
			if (requestId == Guid.Empty)
			{
				return false;
			}

			// && stops early, so the feature lookup runs only when the procedure reports true. For
			// features {5, 7}, with the procedure returning 1 and only 7 having znaczenie 64, the
			// result is true.
			return CheckKsiegiOnFeatures(requestId) && IsAnyFeatureBuffer(features);
		}
		/// <summary>
		/// Assign features
		/// </summary>
		/// <remarks>
		/// Method execute queries after chceck operation.
		/// </remarks>
		/// <param name="features"></param>
		public void AssignFeatures(long[] features)
		{
			if (requestId == Guid.Empty)
			{
				return;
			}
            // The drop procedure always runs before any assignment for this request. With an empty
            // array, only the drop runs.
            DropFeatures(requestId);
            AssignFeatures(requestId, features);
		}

		public void Dispose()
		{
			// With no prepared request there is nothing to end, and ctx and connection were never
			// created.
			if (requestId == Guid.Empty)
			{
				return;
			}
			EndWorkOnFeatures(requestId);

			ctx.Dispose();
			if (connection != null)
			{
				connection.Dispose();
			}
		}

		private bool CheckKsiegiOnFeatures(Guid requestId)
		{
			var p = new SqlParameter("@requestId", RequestId2String(requestId));
			p.SqlDbType = SqlDbType.NVarChar;
			p.Direction = ParameterDirection.Input;

			var e = new SqlParameter("@exists", null);
			e.SqlDbType = SqlDbType.Bit;
			e.Direction = ParameterDirection.Output;


			ctx.Database.ExecuteSqlCommand("exec [fk].[fk_WorkOnFeaturesCheckKsiegi] @requestId, @exists output", p, e);
			// The bit output arrives as a bool whose text, "True" or "False", bool.Parse reads
			// back. If @exists comes back as DBNull, its text is empty and bool.Parse throws.
			return bool.Parse(e.Value.ToString());
		}
		private bool IsAnyFeatureBuffer(long[] features)
		{
			// Runs one query per feature and stops at the first match; an empty array returns
			// false.
			foreach (var feature in features)
			{
				if (ctx.Database.SqlQuery<int>("select id FROM fk.typycech where id = @featureId and znaczenie = 64", new SqlParameter("@featureId", feature)).Any())
				{
					return true;
				}
			}
			return false;
		}

		private void EndWorkOnFeatures(Guid requestId)
		{
			var p = new SqlParameter("@requestId", RequestId2String(requestId));
			p.SqlDbType = SqlDbType.NVarChar;
			p.Direction = ParameterDirection.Input;

			ctx.Database.ExecuteSqlCommand("exec [fk].[fk_WorkOnFeaturesEnd] @requestId", p);
		}

		private void AssignFeatures(Guid requestId, long[] features)
		{
			// Calls the procedure once per feature, each time with new parameter objects.
			foreach (var feature in features)
			{
				var p = new SqlParameter("@requestId", RequestId2String(requestId));
				p.SqlDbType = SqlDbType.NVarChar;
				p.Direction = ParameterDirection.Input;
				var f = new SqlParameter("@featureId", feature);
				f.SqlDbType = SqlDbType.Int;
				f.Direction = ParameterDirection.Input;

				ctx.Database.ExecuteSqlCommand("exec [fk].[fk_WorkOnFeaturesAssignFeatures] @requestId, @featureId", p, f);
			}
		}
		private void DropFeatures(Guid requestId)
		{
			var p = new SqlParameter("@requestId", RequestId2String(requestId));
			p.SqlDbType = SqlDbType.NVarChar;
			p.Direction = ParameterDirection.Input;
			ctx.Database.ExecuteSqlCommand("exec [fk].[fk_WorkOnFeaturesDropRequest] @requestId", p);
		}

		private string RequestId2String(Guid requestId)
		{
			// "B" gives the hyphenated digits wrapped in braces, the single form used for every
			// request id here.
			return requestId.ToString("B");
		}
	}
}
