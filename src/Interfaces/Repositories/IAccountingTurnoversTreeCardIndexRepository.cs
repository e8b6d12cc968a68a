using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PrilaDex.App.Interfaces;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Metadata.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The turnovers tree: the positions of a window, the children of a position and the window's
    /// parameters.
    /// </summary>
    public interface IAccountingTurnoversTreeCardIndexRepository
    {
        Task<IEnumerable<AccountingTurnoversCardIndexDTO>> ReadPositions(IUniqueElement uniqueElement, CancellationToken cancellationToken);

        Task<IEnumerable<AccountingTurnoversCardIndexDTO>> ReadChildrenPositions(AccountingTurnoversCardIndexDTO accountingTurnoversCardIndexDTO, IUniqueElement uniqueElement, CancellationToken cancellationToken);

        AccountingTurnoverParameters GetCurrentWindowParams(IUniqueElement uniqueElement);
    }
}
