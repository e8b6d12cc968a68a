namespace PrilaDex.FK.Api.BusinessLayer.Enums
{
    /// <summary>
    /// Group (Super) of the template and marker names.
    /// </summary>
    public enum DescriptionsSuper
    {
        SchematyDekretowDlaDokumentowPozycyjnych = 1
    }
}
