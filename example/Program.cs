/*
 * A small console run of the DAL: it registers EF6's SQL Server provider in code, builds the
 * mapper from the DAL's AutoMapper profiles, then reads the XT rows of one type inside a
 * transaction and prints them. The connection string comes from the first argument or from
 * FK_CONNECTION_STRING, and the type from the optional second argument, 0 by default. The exit
 * code is 2 when there is no connection string, 1 when the read throws (only the innermost
 * exception is printed) and 0 on success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;
using AutoMapper;
using AutoMapper.Internal;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.DAL;
using PrilaDex.FK.Api.DAL.AutoMapper;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.DAL.Transactions;
using PrilaDex.FK.Api.Interfaces.Factories;

namespace PrilaDex.FK.Api.DAL.Example
{
    /// <summary>
    /// EF6's SQL Server provider, registered in code: .NET 10 reads no app.config for it.
    /// </summary>
    public class SqlServerConfiguration : DbConfiguration
    {
        public SqlServerConfiguration()
        {
            SetProviderFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            SetProviderServices("System.Data.SqlClient", SqlProviderServices.Instance);
        }
    }

    /// <summary>
    /// The mapper over the DAL's AutoMapper profiles, as the business layer hands it in.
    /// DALAutoMapperProfile repeats the first maps of AccountsMarkersAutoMapperProfile, the fuller
    /// one, so it is left out.
    /// </summary>
    public class MapperFactory : IFactory<IMapper>
    {
        /// <summary>
        /// Built once per factory from every Profile type in FkApiDbContext's assembly except
        /// DALAutoMapperProfile; the true argument lets Activator use non-public constructors too.
        /// </summary>
        private readonly IMapper _mapper = new MapperConfiguration(cfg => cfg.AddProfiles(
            typeof(FkApiDbContext).Assembly.GetTypes()
                .Where(t => typeof(Profile).IsAssignableFrom(t) && t != typeof(DALAutoMapperProfile))
                .Select(t => (Profile)Activator.CreateInstance(t, true)))).CreateMapper();

        /// <summary>
        /// Returns the same mapper on every call.
        /// </summary>
        public IMapper Get()
        {
            return _mapper;
        }
    }

    public static class Program
    {
        public static int Main(string[] args)
        {
            // EF6 takes its configuration before it first uses a context, so this comes first.
            DbConfiguration.SetConfiguration(new SqlServerConfiguration());
            // A given argument wins even when it is empty, so "" with the variable set still ends
            // with code 2.
            BaseDbContext.ConnectionString = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("FK_CONNECTION_STRING");
            if (string.IsNullOrEmpty(BaseDbContext.ConnectionString))
            {
                Console.Error.WriteLine("usage: example <connection string> (or set FK_CONNECTION_STRING)");
                return 2;
            }

            var mapper = new MapperFactory().Get();
            // Counts the type maps, so a profile that did not load shows up as a lower count.
            Console.WriteLine($"Mapper over the DAL's profiles: {mapper.ConfigurationProvider.Internal().GetAllTypeMaps().Count} type maps");

            // "3" gives type 3; text that is not a short makes short.Parse throw.
            short type = args.Length > 1 ? short.Parse(args[1]) : (short)0;
            try
            {
                List<XT> rows;
                // Commit is reached only when Read returns; if Read throws, the scope is only
                // disposed.
                using (var scope = new AdoDbContextWrapper().BeginTransaction())
                {
                    // Rows of the chosen type ordered by Id, returned as a List, so they can be
                    // printed after the scope ends.
                    rows = new GenericRepository<XT>().Read(x => x.Typ == type, q => q.OrderBy(x => x.Id));
                    scope.Commit();
                }

                Console.WriteLine($"XT rows of type {type}: {rows.Count}");
                foreach (var row in rows)
                {
                    Console.WriteLine($"{row.Id}\t{row.Kod}\t{row.Nazwa}");
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Follows InnerException to the end of the chain and reports only that last
                // exception.
                var inner = ex;
                while (inner.InnerException != null)
                {
                    inner = inner.InnerException;
                }
                Console.Error.WriteLine($"Database error: {inner.GetType().Name}: {inner.Message}");
                return 1;
            }
        }
    }
}
