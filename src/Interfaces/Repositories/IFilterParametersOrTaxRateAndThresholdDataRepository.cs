using PrilaDex.FK.Api.BusinessLayer.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Numbering template type of a document type in a year.
    /// </summary>
    public interface IFilterParametersOrTaxRateAndThresholdDataRepository
    {
        NumberingTemplateType ReadNumberingTemplateType(short yearId, string shortcut);
    }
}
