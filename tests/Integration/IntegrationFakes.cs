using System;
using System.Collections.Generic;
using System.ComponentModel;
using PrilaDex.Database.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.DTO;
using PrilaDex.Users.Interfaces.Services;

namespace PrilaDex.FK.Api.DAL.Tests.Integration
{
    /// <summary>The sign-in service as the host hands it in: a user who logs on and off.</summary>
    public class FakeLogin : ILoginService, ILoginService2, IUser
    {
        /// <summary>
        /// IsUserLoggedOn returns this field, so a test sets it to false to simulate no signed-in
        /// user.
        /// </summary>
        public bool LoggedOn = true;
        public string Login { get; set; } = "jan";
        public int Id => 1;
        public AuthenticationMode Authentication { get; set; }
        /// <summary>
        /// Returns this same object, so Login and Authentication set on the fake are what callers
        /// read as the current user.
        /// </summary>
        public IUser CurrentUser => this;

        /// <summary>
        /// Only this event is ever raised, by LogOff; UserLoggedOn and UserLoggedOff have no raiser
        /// here.
        /// </summary>
        public event CancelEventHandler UserLoggingOff;

        public event EventHandler UserLoggedOn;

        public event EventHandler UserLoggedOff;

        public bool IsUserLoggedOn() => LoggedOn;

        /// <summary>
        /// With the default Login this gives the password the ITG test expects in Password mode.
        /// </summary>
        public string GetUserToken() => "token-of-" + Login;

        /// <summary>
        /// Raises the event with fresh CancelEventArgs, and nothing checks whether a handler
        /// cancelled.
        /// </summary>
        public void LogOff() => UserLoggingOff?.Invoke(this, new CancelEventArgs());
    }

    /// <summary>The database manager as the host hands it in, with one open database.</summary>
    public class FakeDatabaseManager : IDatabaseManager
    {
        /// <summary>
        /// The ITG test expects this location and name in the ODBC path.
        /// </summary>
        public DatabaseInfo CurrentDatabase { get; } = new DatabaseInfo { Location = @"srv\FK", DatabaseName = "Firma" };

        public event EventHandler<CancelDatabaseEventArgs> DatabaseClosing;

        public void Close() => DatabaseClosing?.Invoke(this, new CancelDatabaseEventArgs());
    }

    public class FakeDates : IDateProvider
    {
        /// <summary>
        /// The mapping test expects this year id in YearsRead.
        /// </summary>
        public short GetCurrentYearId() => 5;

        public DateTime GetCurrentPostingDate() => new DateTime(2024, 3, 31);
    }

    /// <summary>Document definitions of one year, as the database would give them.</summary>
    public class FakeDefinitions : IDocumentDefinitionRepository
    {
        /// <summary>
        /// Year ids in the order they were requested, one entry per call.
        /// </summary>
        public readonly List<short> YearsRead = new List<short>();

        /// <summary>
        /// Returns FZ and FS for any year id; any other shortcut has no definition.
        /// </summary>
        public IList<DocumentDefinitionDTO> ReadDocumentDefinitions(short yearId)
        {
            YearsRead.Add(yearId);
            return new List<DocumentDefinitionDTO>
            {
                new DocumentDefinitionDTO { YearId = yearId, DocumentShortcut = "FZ", FullName = "Faktura zakupu" },
                new DocumentDefinitionDTO { YearId = yearId, DocumentShortcut = "FS", FullName = "Faktura sprzedaży" }
            };
        }

        /// <summary>
        /// The remaining reads throw, so a test fails at once if the code under test calls them.
        /// </summary>
        public IList<DocumentDefinitionDTO> ReadAllDocumentDefinitions() => throw new NotSupportedException();

        public DocumentDefinitionDTO ReadDocumentDefinition(short yearId, string documentShortcut, DocumentPattern documentPattern) => throw new NotSupportedException();

        public IList<DocumentDefinitionDTO> ReadActiveDocumentDefinitions(short yearId) => throw new NotSupportedException();

        public IList<DocumentDefinitionDTO> ReadActiveSimpleDocumentDefinitions(short yearId) => throw new NotSupportedException();

        public IList<string> ReadDocumentDefinitionsForUser(int userId) => throw new NotSupportedException();
    }
}
