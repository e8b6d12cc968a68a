using System.Collections.Generic;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Contractor, register, settlement and document markers.
    /// </summary>
    public interface IMarkerRepository
    {
        List<Marker> ReadAllContractorMarkers();

        List<Marker> ReadAllRegisterMarkers();

        List<Marker> ReadAllSettlementMarkers();

        List<Marker> ReadAllDocumentMarkers();
    }
}
