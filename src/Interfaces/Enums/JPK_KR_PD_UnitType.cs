namespace PrilaDex.FK.Api.Interfaces.Enums
{
    /// <summary>
    /// Kind of unit whose account markers the JPK_KR_PD schema lists.
    /// </summary>
    public enum JPK_KR_PD_UnitType
    {
        JPK_KR_PD_Banki,
        JPK_KR_PD_Ubezpieczenia,
        JPK_KR_PD_Konta_PP,
        JPK_KR_PD_Konta_Funduszy_Inwestycyjnych,
        JPK_KR_PD_Dom_Maklerski,
        JPK_KR_PD_SKOK,
        JPK_KR_PD_Osoby_Prawne_Podlegajace_Nadzorowi_ORPDiF,
        JPK_KR_PD_Wszystkie_konta
    }
}
