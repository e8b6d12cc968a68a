/*
 * Runs the FK.UpdateSessionAvailableDokTypes procedure for the current session at most once per
 * minute. A user logon resets the timer so that the next Update runs at once, and a single lock
 * guards the timestamp on both paths.
 */
using PrilaDex.Common.SQL.DAL;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using System;
using Lorvomex.Common.Defs;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class SessionAvailableDokTypesRepository : ISessionAvailableDokTypesRepository
    {
        DateTime lastUpdate = DateTime.MinValue;
        private readonly object lockObject = new object();

        public SessionAvailableDokTypesRepository(ILoginService loginService)
        {
            loginService.UserLoggedOn += LoginService_UserLoggedOn;
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            lock (lockObject)
            {
                lastUpdate = DateTime.MinValue;
            }
        }

        public void Update()
        {
            lock (lockObject)
            {
                // With lastUpdate at MinValue the elapsed time is huge, so the first call, and the
                // first call after a logon, always run.
                TimeSpan time = new TimeSpan(DateTime.Now.Ticks - lastUpdate.Ticks);

                if(time.TotalMinutes < 1d)
                    return;

                using (BaseDbContext context = new BaseDbContext(null))
                {
                    context.Database.ExecuteSqlCommand("EXEC [FK].[UpdateSessionAvailableDokTypes] @SessionId", new System.Data.SqlClient.SqlParameter("SessionId", FCommonServer.CurrentSession.SessionId));
                }

                // Set only after the command succeeds; if the command throws, the old timestamp
                // stays and the next call retries.
                lastUpdate = DateTime.Now;
            }
        }
    }
}
