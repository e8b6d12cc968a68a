using System.Collections.Generic;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Models;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// JPK_KR_PD markers of a unit and the main RPD positions, read from the JPK_KR_PD schema.
    /// </summary>
    public interface IAccountJpkMarkersRepository
    {
        List<AccountJpkMarkerDTO> ReadMarkersForUnit(JPK_KR_PD_UnitType? unitType, bool taxMarkers);

        List<(string ElementName, string Documentation)> ReadRPDMainPositions();
    }
}
