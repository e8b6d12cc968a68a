using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// VAT settlement settings: all, or those of one kind for one financial year.
    /// </summary>
    public interface IVatSettlementSettingRepository
    {
        IList<VatSettlementSettingDTO> ReadAllVatSettlementSettings();

        IList<VatSettlementSettingDTO> ReadVatSettlementSettingForRegisterSettingKind(short yearId, RegisterSettingKind settingKind);
    }
}
