/*
 * Tests how WorkParametersRepository follows changes to the XT parameter table. It subscribes to
 * the host's table-change notices only while a user is logged on, and it raises
 * WorkParametersChanged only for the row that holds the contractor data verification source. It
 * logs notices it cannot read, and it reads that source from XT row 2093. Hand-written doubles
 * take the place of the host: a login service whose LogOn and LogOff fire its events, a
 * subscription that stores handlers by table and replays changes, an in-memory XT row store, and a
 * logger that keeps error exceptions.
 */
using System;
using System.Collections.Generic;
using Microsoft.Extensions.Logging;
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Dictionaries
{
    public class WorkParametersRepositoryTests
    {
        /// <summary>
        /// Setting LoggedOn directly starts the service logged on without raising UserLoggedOn;
        /// LogOn and LogOff change the flag first and then raise their event.
        /// </summary>
        private class Login : ILoginService
        {
            public bool LoggedOn;
            public event EventHandler UserLoggedOn;
            public event EventHandler UserLoggedOff;

            /// <summary>
            /// CurrentUser is always null here.
            /// </summary>
            public IUser CurrentUser => null;

            public bool IsUserLoggedOn()
            {
                return LoggedOn;
            }

            public void LogOn()
            {
                LoggedOn = true;
                UserLoggedOn?.Invoke(this, EventArgs.Empty);
            }

            public void LogOff()
            {
                LoggedOn = false;
                UserLoggedOff?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The host's table-change notices: the handlers subscribed now, by table.</summary>
        private class TableChanges : IBasUpdateSubscription
        {
            /// <summary>
            /// Holds one entry per table name per subscription, each with that subscription's
            /// handler.
            /// </summary>
            public readonly List<KeyValuePair<string, Action<BasUpdateInfoEx>>> Handlers = new List<KeyValuePair<string, Action<BasUpdateInfoEx>>>();

            public IDisposable Subscribe(Action<BasUpdateInfoEx> handler, string[] tableNames)
            {
                // The entries of this call are kept apart, so disposing the returned object
                // removes only them and leaves other subscriptions in place.
                var entries = new List<KeyValuePair<string, Action<BasUpdateInfoEx>>>();
                foreach (var table in tableNames)
                {
                    entries.Add(new KeyValuePair<string, Action<BasUpdateInfoEx>>(table, handler));
                }
                Handlers.AddRange(entries);
                return new Unsubscriber(() => entries.ForEach(e => Handlers.Remove(e)));
            }

            public void Change(string table, string id)
            {
                // A notice with an id carries it under the "id" key. Without one it carries only a
                // "kod" key, which gives the repository a notice it cannot read an id from.
                var info = new BasUpdateInfoEx(table, id == null ? new Dictionary<string, string> { { "kod", "x" } } : new Dictionary<string, string> { { "id", id } });
                // The handlers are copied before dispatch, so a handler that subscribes or
                // unsubscribes during the loop does not break it.
                foreach (var entry in Handlers.ToArray())
                {
                    if (entry.Key == table)
                    {
                        entry.Value(info);
                    }
                }
            }

            private class Unsubscriber : IDisposable
            {
                private readonly Action dispose;

                public Unsubscriber(Action dispose)
                {
                    this.dispose = dispose;
                }

                public void Dispose()
                {
                    dispose();
                }
            }
        }

        /// <summary>
        /// Looks a row up by the first key value taken as an int and gives null for an id not in
        /// Rows.
        /// </summary>
        private class XtRows : GenericRepository<XT>
        {
            public readonly Dictionary<int, XT> Rows = new Dictionary<int, XT>();

            public override XT ReadByPK(params object[] keyValues)
            {
                return Rows.TryGetValue((int)keyValues[0], out var row) ? row : null;
            }
        }

        /// <summary>
        /// Keeps only the exceptions of Error-level entries and drops the other levels.
        /// </summary>
        private class ErrorLog : ILogger<WorkParametersRepository>
        {
            public readonly List<Exception> Errors = new List<Exception>();

            public IDisposable BeginScope<TState>(TState state)
            {
                return null;
            }

            public bool IsEnabled(LogLevel logLevel)
            {
                return true;
            }

            public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception exception, Func<TState, Exception, string> formatter)
            {
                if (logLevel == LogLevel.Error)
                {
                    Errors.Add(exception);
                }
            }
        }

        [Fact]
        public void ChangeOfTheVerificationSourceRow_RaisesWorkParametersChanged_OtherRowsAndTablesDoNot()
        {
            var changes = new TableChanges();
            // The login is already on at construction, so the repository has to subscribe right
            // away, even though no LogOn event is raised.
            var repository = new WorkParametersRepository(new XtRows(), changes, new Login { LoggedOn = true }, new ErrorLog());
            var raised = new List<string>();
            repository.WorkParametersChanged += (s, e) => raised.Add(e.ParameterName);

            // Row 2094 of XT and row 2093 of another table both leave the event silent; only XT
            // row 2093 raises it.
            changes.Change("XT", "2093");
            changes.Change("XT", "2094");
            changes.Change("XTX", "2093");

            // The event names the parameter by the enum type's name.
            Assert.Equal(new[] { nameof(ContractorDataVerificationSource) }, raised);
        }

        [Fact]
        public void Subscription_FollowsLogOnAndLogOff_AndEndsOnDispose()
        {
            var changes = new TableChanges();
            var login = new Login();
            var repository = new WorkParametersRepository(new XtRows(), changes, login, new ErrorLog());
            // Built while logged off, the repository subscribes to nothing.
            Assert.Empty(changes.Handlers);

            login.LogOn();
            // Logging on subscribes exactly one handler, to the XT table only, and logging off
            // removes it again.
            Assert.Equal("XT", Assert.Single(changes.Handlers).Key);
            login.LogOff();
            Assert.Empty(changes.Handlers);

            login.LogOn();
            // Dispose removes the live subscription and also stops reacting to later log-ons, as
            // the second LogOn shows.
            repository.Dispose();
            Assert.Empty(changes.Handlers);
            login.LogOn();
            Assert.Empty(changes.Handlers);
        }

        [Fact]
        public void NoticeWithoutId_IsLoggedAndNotRethrown()
        {
            var changes = new TableChanges();
            var log = new ErrorLog();
            var repository = new WorkParametersRepository(new XtRows(), changes, new Login { LoggedOn = true }, log);
            var raised = 0;
            repository.WorkParametersChanged += (s, e) => raised++;

            // The missing id leads to an InvalidOperationException that is logged once at Error
            // level and kept from reaching the caller; no event is raised.
            changes.Change("XT", null);

            Assert.IsType<InvalidOperationException>(Assert.Single(log.Errors));
            Assert.Equal(0, raised);
        }

        [Fact]
        public void VerificationSource_IsTheValueOfXtRow2093_OrNoneWithoutTheRow()
        {
            var rows = new XtRows();
            var repository = new WorkParametersRepository(rows, new TableChanges(), new Login(), new ErrorLog());
            // With no row 2093, the source is None.
            Assert.Equal(ContractorDataVerificationSource.None, repository.GetContractorDataVerificationSource());

            rows.Rows[2093] = new XT { Id = 2093, Wartosc = 2 };
            // The row's Wartosc is cast to the enum. Adding the row after the first read changes
            // the result, so the missing row is not remembered between calls.
            Assert.Equal((ContractorDataVerificationSource)2, repository.GetContractorDataVerificationSource());
        }
    }
}
