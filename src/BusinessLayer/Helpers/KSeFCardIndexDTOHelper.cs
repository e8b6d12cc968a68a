using Lorvomex.Business.Cloud.Interfaces.DTO;
using Lorvomex.PL.Common.eArchive.DTO;

namespace PrilaDex.FK.Api.BusinessLayer.Helpers
{
    /// <summary>
    /// The key under which a KSeF invoice is bound to a booking template: the NIP of the other
    /// party, the kind (bound) of the invoice and its type.
    /// </summary>
    public static class KSeFCardIndexDTOHelper
    {
        /// <summary>
        /// The NIP of the other party: the seller's on an inbound (purchase) invoice, the buyer's on
        /// an outbound (sale) one.
        /// </summary>
        public static string GetNip(KSeFCardIndexDTO dto)
        {
            return dto.InvoiceBound == InvoiceBoundEnumType.Outbound ? dto.BuyerNip : dto.SellerNip;
        }

        public static InvoiceBoundEnumType GetKind(KSeFCardIndexDTO dto)
        {
            return dto.InvoiceBound;
        }

        public static RodzajFaktury GetType(KSeFCardIndexDTO dto)
        {
            return dto.InvoiceType;
        }
    }
}
