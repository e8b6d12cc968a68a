/*
 * Lazily opens a COM-based BtDatabase connection for the current database and logged-on user, and
 * releases it when the database is closing or the user logs off. The ITG getter calls Initialize
 * whenever no object is held. Initialize first releases any previous instance and returns without
 * opening anything when no user is logged on. Otherwise it stores the new object in the itg field
 * only after IsOpen reports success. Deinitialize releases the COM wrapper, clears the field and
 * forces a garbage collection, so the next ITG access reopens with the then-current database and
 * credentials.
 */
using MXDokFKForte;
using PrilaDex.Database.Interfaces;
using PrilaDex.Users.Interfaces.Services;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PrilaDex.FK.Api.DAL.ITG
{
    /// <summary>
    /// Represents the ITG initializer class.
    /// </summary>
    public class ITGInitializer
    {
        private IDatabaseManager databaseManager;
        private ILoginService2 loginService;

        /// <summary>
        /// Represents the BtDatabase object.
        /// </summary>
        protected MXDokFKForte.BtDatabase itg;

        /// <summary>
        /// Represents the constructor of the ITGInitializer class.
        /// </summary>
        /// <param name="databaseManager">The IDatabaseManager object.</param>
        /// <param name="loginService">The ILoginService2 object.</param>
        public ITGInitializer(IDatabaseManager databaseManager, ILoginService2 loginService)
        {
            this.databaseManager = databaseManager;
            this.loginService = loginService;
            // Both handlers only call Deinitialize and never set the cancel flag, so closing or
            // log-off always proceeds and only drops the held object.
            databaseManager.DatabaseClosing += DatabaseManager_DatabaseClosing;
            loginService.UserLoggingOff += LoginService_UserLoggingOff;
        }

        private void LoginService_UserLoggingOff(object sender, CancelEventArgs e)
        {
            Deinitialize();
        }

        private void DatabaseManager_DatabaseClosing(object sender, CancelDatabaseEventArgs e)
        {
            Deinitialize();
        }

        /// <summary>
        /// Gets the BtDatabase object.
        /// </summary>
        public BtDatabase ITG
        {
            get
            {
                // If Initialize returns early because nobody is logged on, itg stays null and the
                // getter returns null; exceptions from Initialize reach the caller.
                if (itg == null) Initialize();
                return itg;
            }
        }

        /// <summary>
        /// Initializes the BtDatabase object.
        /// </summary>
        protected void Initialize()
        {
            // Releasing first means a repeated call replaces the held object instead of keeping a
            // second live COM instance.
            Deinitialize();
            if (!loginService.IsUserLoggedOn()) return;
            // The new object is kept in a local until it is confirmed open, so itg never exposes a
            // half-opened connection.
            MXDokFKForte.BtDatabase tmpItg = null;
            try
            {
                tmpItg = new BtDatabase();
                tmpItg.ErrorMode = ErrorModeType.showErrorrsMode;

                // The database Location is used as the SQL Server host, e.g. Location "srv01" and
                // name "fk" give "DRIVER=SQL Server;SERVER=srv01;DATABASE=fk;".
                string connectionString = string.Format("DRIVER=SQL Server;SERVER={0};DATABASE={1};",
                                                        databaseManager.CurrentDatabase.Location, databaseManager.CurrentDatabase.DatabaseName);

                var user = loginService.CurrentUser;
                // Integrated users open with an empty login and password; all others open with
                // their login and a token from the login service as the password.
                if (user.Authentication == Users.Interfaces.DTO.AuthenticationMode.Integrated)
                {
                    tmpItg.Open(connectionString, string.Empty, string.Empty);
                }
                else
                {
                    string userToken = loginService.GetUserToken();
                    tmpItg.Open(connectionString, user.Login, userToken);
                }

                // A result of zero or less counts as failure; ErrorDesc, when present, is appended
                // directly to the message with no separator.
                if (tmpItg.IsOpen() <= 0)
                {
                    string msg = "Obiekt integracji FK nie został prawidłowo zainicjowany.";
                    if (!string.IsNullOrEmpty(tmpItg.ErrorDesc))
                    {
                        msg += tmpItg.ErrorDesc;
                    }
                    throw new Exception(msg);
                }

                itg = tmpItg;
            }
            catch (Exception)
            {
                if (tmpItg != null)
                {
                    // The unpublished object is released before the original exception is rethrown
                    // with its stack trace intact.
                    Marshal.ReleaseComObject(tmpItg);
                }
                throw;
            }
        }

        /// <summary>
        /// Deinitializes the BtDatabase object.
        /// </summary>
        protected void Deinitialize()
        {
            if (itg != null)
            {
                // zwalnianie starych wersji komponentow jest wymagane
                Marshal.ReleaseComObject(itg);
                // After the single ReleaseComObject above, this drops any remaining references on
                // the wrapper so the COM object can be freed.
                Marshal.FinalReleaseComObject(itg);
                itg = null;
                // Collects all generations in forced mode, allowed to run as a background
                // collection where the runtime supports it.
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced, false);
            }
        }
    }
}
