using System;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.SqlServer;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using AutoMapper;
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.DAL;
using PrilaDex.FK.Api.DAL.AutoMapper;
using PrilaDex.FK.Api.Interfaces.Factories;

namespace PrilaDex.FK.Api.DAL.Tests
{
    /// <summary>
    /// EF6 on SQL Server as the host registers it, with the provider manifest of SQL Server 2008
    /// given up front, so that models build and queries translate with no server.
    /// </summary>
    public class OfflineSqlServerConfiguration : DbConfiguration
    {
        public OfflineSqlServerConfiguration()
        {
            SetProviderFactory("System.Data.SqlClient", SqlClientFactory.Instance);
            SetProviderServices("System.Data.SqlClient", SqlProviderServices.Instance);
            SetManifestTokenResolver(new FixedManifestTokenResolver());
        }

        private class FixedManifestTokenResolver : IManifestTokenResolver
        {
            public string ResolveManifestToken(DbConnection connection)
            {
                return "2008";
            }
        }
    }

    public static class TestSupport
    {
        private static readonly Lazy<bool> Configured = new Lazy<bool>(() =>
        {
            DbConfiguration.SetConfiguration(new OfflineSqlServerConfiguration());
            BaseDbContext.ConnectionString = "Server=localhost;Database=FK;Integrated Security=true;Connect Timeout=1";
            return true;
        });

        /// <summary>Sets EF up before any test touches it (FakeServer's interceptor among them).</summary>
        [ModuleInitializer]
        internal static void Initialize() => UseOfflineSqlServer();

        /// <summary>Sets EF up once for the test process.</summary>
        public static void UseOfflineSqlServer()
        {
            _ = Configured.Value;
        }

        /// <summary>The DAL's profiles as the host loads them (DALAutoMapperProfile repeats the markers maps).</summary>
        public static MapperConfiguration MapperConfiguration { get; } = new MapperConfiguration(cfg => cfg.AddProfiles(
            typeof(FkApiDbContext).Assembly.GetTypes()
                .Where(t => typeof(Profile).IsAssignableFrom(t) && t != typeof(DALAutoMapperProfile))
                .Select(t => (Profile)Activator.CreateInstance(t, true))));

        public static IFactory<IMapper> MapperFactory { get; } = new Factory<IMapper>(MapperConfiguration.CreateMapper());

        public class Factory<T> : IFactory<T>
        {
            private readonly T _value;

            public Factory(T value)
            {
                _value = value;
            }

            public T Get()
            {
                return _value;
            }
        }
    }
}
