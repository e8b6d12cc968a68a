using System;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Tells which work parameter has changed.
    /// </summary>
    public class WorkParametersChangedEventArgs : EventArgs
    {
        public WorkParametersChangedEventArgs(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }
}
