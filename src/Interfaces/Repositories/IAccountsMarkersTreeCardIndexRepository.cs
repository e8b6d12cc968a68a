/*
 * Contract for filling the account markers tree. It reads the main rows, the child rows of a given
 * row on demand, or main and child rows together as one flat list. Each read is filtered by
 * AccountsMarkersParameters.
 */
using System.Collections.Generic;
using System.Data;
using PrilaDex.FK.Api.Interfaces.Entities;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Rows of the account markers tree card index.
    /// </summary>
    public interface IAccountsMarkersTreeCardIndexRepository
    {
        IEnumerable<AccountsMarkersCardIndexDTO> ReadMainRows(AccountsMarkersParameters accountsMarkersParameters);

        /// <summary>
        /// Takes the parent row DTO itself, plus a per-call flag for reading KR ext markers.
        /// </summary>
        IEnumerable<AccountsMarkersCardIndexDTO> ReadChildRows(AccountsMarkersParameters accountsMarkersParameters, AccountsMarkersCardIndexDTO accountsMarkersCardIndexDTO, bool readKrExtMarkers);

        IEnumerable<AccountsMarkersCardIndexDTO> ReadMainAndChildRowsWithAssignedPositionAsList(AccountsMarkersParameters accountsMarkersParameters, bool readKrExtMarkers);

        DataTable CreateAccountDataTable();
    }
}
