/*
 * Reads a work parameter from the XT table and raises WorkParametersChanged when that row is
 * updated elsewhere. Change notices arrive through a BasUpdateHelper subscribed to the XT table
 * only while a user is logged on. The constructor subscribes if a session already exists, and
 * afterwards the login service's logon and logoff events subscribe and unsubscribe it. Dispose
 * releases the helper and detaches those handlers.
 */
using PrilaDex.App.Interfaces.BasUpdate;
using PrilaDex.Common.Tools;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Users.Interfaces.Services;
using Microsoft.Extensions.Logging;
using System;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class WorkParametersRepository : IWorkParametersRepository, IDisposable
    {
        protected readonly IGenericRepository<XT> xtRepository;
        private readonly ILogger _logger;

        protected const string _XT = "XT";
        /// <summary>
        /// Primary key of the one XT row both read and watched here:
        /// GetContractorDataVerificationSource reads it and OnbasUpdate reacts only to it.
        /// </summary>
        protected const int _ContractorsDataServiceConfigRowId = 2093;
        private readonly ILoginService loginService;

        public event EventHandler<WorkParametersChangedEventArgs> WorkParametersChanged;

        public WorkParametersRepository(IGenericRepository<XT> xtRepository, IBasUpdateSubscription basUpdateSubscription, ILoginService loginService, ILogger<WorkParametersRepository> logger)
        {
            this.xtRepository = xtRepository;
            this.loginService = loginService;
            this._logger = logger;

            BasUpdate = new BasUpdateHelper(basUpdateSubscription);
            if (loginService.IsUserLoggedOn())
                BasUpdate.Subscribe(OnbasUpdate, _XT);

            loginService.UserLoggedOff += LoginService_UserLoggedOff;
            loginService.UserLoggedOn += LoginService_UserLoggedOn;
        }

        private void LoginService_UserLoggedOff(object sender, EventArgs e)
        {
            BasUpdate.UnSubscribe();
        }

        private void LoginService_UserLoggedOn(object sender, EventArgs e)
        {
            BasUpdate.Subscribe(OnbasUpdate, _XT);
        }

        public IBasUpdateHelper BasUpdate { get; private set; }


        private void OnbasUpdate(BasUpdateInfoEx updateInfo)
        {
            try
            {
                // Only a notice that has data, names the XT table with exact case and carries this
                // row's id raises the event, with the property name as its argument.
                if (updateInfo.HasData() && string.Equals(updateInfo.TableName, _XT, StringComparison.Ordinal) && updateInfo.FieldToInt("id").Value == _ContractorsDataServiceConfigRowId)
                {
                    WorkParametersChanged?.Invoke(this, new WorkParametersChangedEventArgs(nameof(ContractorDataVerificationSource)));
                }
            }
            catch (Exception ex)
            {
                // Any exception from reading the notice or from an event handler is logged here
                // and does not propagate to the update source.
                _logger.LogError(ex, ex.GetMessage(500));
            }

        }

        public ContractorDataVerificationSource GetContractorDataVerificationSource()
        {
            // A missing row falls back to 0, so the method then returns the enum member whose
            // value is 0.
            var value = xtRepository.ReadByPK(_ContractorsDataServiceConfigRowId)?.Wartosc ?? 0;
            return (ContractorDataVerificationSource)value;
        }

        #region IDisposable Support
        private bool disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing; after the first call BasUpdate is
            // null.
            if (!disposedValue)
            {
                if (disposing)
                {
                    BasUpdate.Dispose();
                    BasUpdate = null;
                    // Detaching the handlers stops the login service from keeping this repository
                    // alive or resubscribing it on a later logon.
                    loginService.UserLoggedOff -= LoginService_UserLoggedOff;
                    loginService.UserLoggedOn -= LoginService_UserLoggedOn;
                }

                disposedValue = true;
            }
        }

        #region  IDisposable Support
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        #endregion        
    }
}
