/*
 * Tests ITGInitializer, which creates the BtDatabase object on the first read of ITG. It builds
 * the object from the database manager's current database and the login's credentials, and
 * releases it when the user logs off or the database closes.
 */
using System;
using System.Runtime.InteropServices;
using MXDokFKForte;
using PrilaDex.FK.Api.DAL.ITG;
using PrilaDex.Users.Interfaces.DTO;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Integration
{
    public class ITGInitializerTests
    {
        [Theory]
        [InlineData(AuthenticationMode.Integrated, "", "")]
        [InlineData(AuthenticationMode.Password, "jan", "token-of-jan")]
        public void FirstUse_OpensTheObjectOnTheCurrentDatabase_WithTheCredentialsOfTheLogin(AuthenticationMode mode, string user, string password)
        {
            var initializer = new ITGInitializer(new FakeDatabaseManager(), new FakeLogin { Authentication = mode });

            BtDatabase itg = initializer.ITG;

            // The path is built from the fake manager's Location and DatabaseName.
            Assert.Equal(@"DRIVER=SQL Server;SERVER=srv\FK;DATABASE=Firma;", itg.Path);
            Assert.Equal(user, itg.User);
            // In Password mode the password is the login's user token; in Integrated mode both
            // user and password stay empty.
            Assert.Equal(password, itg.Password);
            Assert.Equal("showErrorrsMode", itg.ErrorMode.ToString());
            // A second read returns the same object, so it is created only once.
            Assert.Same(itg, initializer.ITG);
        }

        [Fact]
        public void NoUserLoggedOn_OpensNone_AndLogOffHasNothingToRelease()
        {
            var login = new FakeLogin { LoggedOn = false };
            var initializer = new ITGInitializer(new FakeDatabaseManager(), login);

            Assert.Null(initializer.ITG);
            // This log-off must not throw, because nothing was opened to release.
            login.LogOff();
        }

        /// <summary>
        /// The release is COM's own (Marshal.ReleaseComObject), which needs Windows and the
        /// desktop program's object: here it is reached and refuses the stand-in.
        /// </summary>
        [Fact]
        public void LogOffAndDatabaseClosing_ReleaseTheOpenedObject()
        {
            var login = new FakeLogin();
            var databases = new FakeDatabaseManager();
            var initializer = new ITGInitializer(databases, login);
            Assert.NotNull(initializer.ITG);

            // Each action raises the event that ITGInitializer listens to: UserLoggingOff for
            // LogOff and DatabaseClosing for Close.
            foreach (Action closing in new Action[] { login.LogOff, databases.Close })
            {
                var released = Record.Exception(closing);
                Assert.Equal(nameof(Marshal.ReleaseComObject), released?.TargetSite?.Name);
                // The failure must come from within Deinitialize, which shows that both events
                // reach the same release path.
                Assert.Contains("Deinitialize", released.StackTrace);
            }
        }
    }
}
