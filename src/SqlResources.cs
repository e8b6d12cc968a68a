namespace PrilaDex.FK.Api.DAL
{
    /// <summary>
    /// The DAL's SQL texts and data kept as text.
    /// </summary>
    public static class SqlResources
    {
        /// <summary>
        /// The filled-in declaration @declarationId with the columns that Declaration reads.
        /// </summary>
        public static string GetDeclaration { get; } =
            @"SELECT dz.ID AS Id, dz.TypDekl AS Type, dz.Okres AS Period, dz.JpkGuid AS JpkGuid
FROM [FK].[DEKLZES] dz
WHERE dz.ID = @declarationId";

        /// <summary>
        /// The tree of EDP categories (EDPEntryForHierarchicalStruct): the group of declarations
        /// (CategoryGroups.Declarations), in it the category Declaration (EDPCategory.Declaration),
        /// and under that the declaration types offered apart from the main ones (1000 + type).
        /// </summary>
        public static string EDPEntries { get; } =
            @"<EDPEntryForHierarchicalStruct>
  <Entries>
    <HierarchicalDataDTO><ID>2001</ID><ParentID>0</ParentID><Name>Deklaracje</Name><Position>1</Position></HierarchicalDataDTO>
    <HierarchicalDataDTO><ID>1000</ID><ParentID>2001</ParentID><Name>Deklaracja</Name><Position>1</Position></HierarchicalDataDTO>
    <HierarchicalDataDTO><ID>1138</ID><ParentID>1000</ParentID><Name>CLM-38</Name><Position>1</Position></HierarchicalDataDTO>
    <HierarchicalDataDTO><ID>1139</ID><ParentID>1000</ParentID><Name>CLM-39</Name><Position>2</Position></HierarchicalDataDTO>
    <HierarchicalDataDTO><ID>1140</ID><ParentID>1000</ParentID><Name>CLM-40</Name><Position>3</Position></HierarchicalDataDTO>
    <HierarchicalDataDTO><ID>1141</ID><ParentID>1000</ParentID><Name>CLM-41</Name><Position>4</Position></HierarchicalDataDTO>
    <HierarchicalDataDTO><ID>1142</ID><ParentID>1000</ParentID><Name>CLM-42</Name><Position>5</Position></HierarchicalDataDTO>
  </Entries>
</EDPEntryForHierarchicalStruct>";

        /// <summary>
        /// Records of year {0} on the accounts that billing plans may be created on
        /// (FK.RMK_BillingPlanAccounts with CanCreate, the account or one under it), with their
        /// document and the names of their account's levels (BillingPlanCreationDocDbo).
        /// </summary>
        public static string BillingPlanCreationDocs { get; } =
            @"SELECT z.id AS Id, z.rokId AS DocumentYearId,
    z.synt AS Synt, z.poz1 AS Lvl1, z.poz2 AS Lvl2, z.poz3 AS Lvl3, z.poz4 AS Lvl4, z.poz5 AS Lvl5,
    a0.NazwaKonta AS SyntName, a1.NazwaKonta AS NameLvl1, a2.NazwaKonta AS NameLvl2, a3.NazwaKonta AS NameLvl3,
    a4.NazwaKonta AS NameLvl4, a5.NazwaKonta AS NameLvl5,
    d.datadok AS DocumentDate, d.nazwa AS DocumentName, d.skrot + ' ' + LTRIM(STR(d.numer)) AS FullEvidenceNumber,
    z.kwota AS Amount, z.strona AS DocumentSite, z.opis AS DocumentDescription, d.id AS DocumentId, z.idDlaRozliczen AS RecordId
FROM [FK].[zapisy] z
JOIN [FK].[dokumenty] d ON d.id = z.dokument AND d.rokId = z.rokId
LEFT JOIN [FK].[Accounts] a0 ON a0.RokId = z.rokId AND a0.Syntetyka = z.synt AND a0.Poziom1 = 0 AND a0.Poziom2 = 0 AND a0.Poziom3 = 0 AND a0.Poziom4 = 0 AND a0.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a1 ON a1.RokId = z.rokId AND a1.Syntetyka = z.synt AND a1.Poziom1 = z.poz1 AND a1.Poziom2 = 0 AND a1.Poziom3 = 0 AND a1.Poziom4 = 0 AND a1.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a2 ON a2.RokId = z.rokId AND a2.Syntetyka = z.synt AND a2.Poziom1 = z.poz1 AND a2.Poziom2 = z.poz2 AND a2.Poziom3 = 0 AND a2.Poziom4 = 0 AND a2.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a3 ON a3.RokId = z.rokId AND a3.Syntetyka = z.synt AND a3.Poziom1 = z.poz1 AND a3.Poziom2 = z.poz2 AND a3.Poziom3 = z.poz3 AND a3.Poziom4 = 0 AND a3.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a4 ON a4.RokId = z.rokId AND a4.Syntetyka = z.synt AND a4.Poziom1 = z.poz1 AND a4.Poziom2 = z.poz2 AND a4.Poziom3 = z.poz3 AND a4.Poziom4 = z.poz4 AND a4.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a5 ON a5.RokId = z.rokId AND a5.Syntetyka = z.synt AND a5.Poziom1 = z.poz1 AND a5.Poziom2 = z.poz2 AND a5.Poziom3 = z.poz3 AND a5.Poziom4 = z.poz4 AND a5.Poziom5 = z.poz5
WHERE z.rokId = {0} AND EXISTS (SELECT 1 FROM [FK].[RMK_BillingPlanAccounts] ba
    WHERE ba.RokId = z.rokId AND ba.CanCreate = 1 AND CAST(z.synt AS varchar(10))
    + CASE WHEN z.poz1 <> 0 THEN '-' + CAST(z.poz1 AS varchar(10)) ELSE '' END
    + CASE WHEN z.poz2 <> 0 THEN '-' + CAST(z.poz2 AS varchar(10)) ELSE '' END
    + CASE WHEN z.poz3 <> 0 THEN '-' + CAST(z.poz3 AS varchar(10)) ELSE '' END
    + CASE WHEN z.poz4 <> 0 THEN '-' + CAST(z.poz4 AS varchar(10)) ELSE '' END
    + CASE WHEN z.poz5 <> 0 THEN '-' + CAST(z.poz5 AS varchar(10)) ELSE '' END + '-' LIKE ba.FullAccountName + '-%')";

        /// <summary>
        /// Whether all accounts of year {0} may be offered for creating plans: when the year names no
        /// account to create them on (BillingPlanCreationShowAllAccountsDbo).
        /// </summary>
        public static string BillingPlanCreationShowAllAccounts { get; } =
            @"SELECT CAST(CASE WHEN EXISTS (SELECT 1 FROM [FK].[RMK_BillingPlanAccounts] ba WHERE ba.RokId = {0} AND ba.CanCreate = 1)
    THEN 0 ELSE 1 END AS bit) AS Allow";

        /// <summary>
        /// The leaf accounts of year {0} (all of them when {1} is True, else those plans may be created
        /// on), each with its records and their documents, or once with Id 0 when it has none
        /// (BillingPlanCreationDocWithAccountDbo).
        /// </summary>
        public static string BillingPlanCreationDocsWithAccounts { get; } =
            @"SELECT ISNULL(z.id, 0) AS Id, a.RokId AS DocumentYearId,
    a.Syntetyka AS Synt, a.Poziom1 AS Lvl1, a.Poziom2 AS Lvl2, a.Poziom3 AS Lvl3, a.Poziom4 AS Lvl4, a.Poziom5 AS Lvl5,
    a0.NazwaKonta AS SyntName, a1.NazwaKonta AS NameLvl1, a2.NazwaKonta AS NameLvl2, a3.NazwaKonta AS NameLvl3,
    a4.NazwaKonta AS NameLvl4, a5.NazwaKonta AS NameLvl5,
    d.datadok AS DocumentDate, d.nazwa AS DocumentName, d.skrot + ' ' + LTRIM(STR(d.numer)) AS FullEvidenceNumber,
    z.kwota AS Amount, z.strona AS DocumentSite, z.opis AS DocumentDescription, d.id AS DocumentId, z.idDlaRozliczen AS RecordId
FROM [FK].[Accounts] a
LEFT JOIN [FK].[zapisy] z ON z.rokId = a.RokId AND z.synt = a.Syntetyka AND z.poz1 = a.Poziom1 AND z.poz2 = a.Poziom2
    AND z.poz3 = a.Poziom3 AND z.poz4 = a.Poziom4 AND z.poz5 = a.Poziom5
LEFT JOIN [FK].[dokumenty] d ON d.id = z.dokument AND d.rokId = z.rokId
LEFT JOIN [FK].[Accounts] a0 ON a0.RokId = a.RokId AND a0.Syntetyka = a.Syntetyka AND a0.Poziom1 = 0 AND a0.Poziom2 = 0 AND a0.Poziom3 = 0 AND a0.Poziom4 = 0 AND a0.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a1 ON a1.RokId = a.RokId AND a1.Syntetyka = a.Syntetyka AND a1.Poziom1 = a.Poziom1 AND a1.Poziom2 = 0 AND a1.Poziom3 = 0 AND a1.Poziom4 = 0 AND a1.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a2 ON a2.RokId = a.RokId AND a2.Syntetyka = a.Syntetyka AND a2.Poziom1 = a.Poziom1 AND a2.Poziom2 = a.Poziom2 AND a2.Poziom3 = 0 AND a2.Poziom4 = 0 AND a2.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a3 ON a3.RokId = a.RokId AND a3.Syntetyka = a.Syntetyka AND a3.Poziom1 = a.Poziom1 AND a3.Poziom2 = a.Poziom2 AND a3.Poziom3 = a.Poziom3 AND a3.Poziom4 = 0 AND a3.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a4 ON a4.RokId = a.RokId AND a4.Syntetyka = a.Syntetyka AND a4.Poziom1 = a.Poziom1 AND a4.Poziom2 = a.Poziom2 AND a4.Poziom3 = a.Poziom3 AND a4.Poziom4 = a.Poziom4 AND a4.Poziom5 = 0
LEFT JOIN [FK].[Accounts] a5 ON a5.RokId = a.RokId AND a5.Syntetyka = a.Syntetyka AND a5.Poziom1 = a.Poziom1 AND a5.Poziom2 = a.Poziom2 AND a5.Poziom3 = a.Poziom3 AND a5.Poziom4 = a.Poziom4 AND a5.Poziom5 = a.Poziom5
WHERE a.RokId = {0} AND a.Listek = 1 AND ('{1}' = 'True' OR EXISTS (SELECT 1 FROM [FK].[RMK_BillingPlanAccounts] ba
    WHERE ba.RokId = a.RokId AND ba.CanCreate = 1 AND CAST(a.Syntetyka AS varchar(10))
    + CASE WHEN a.Poziom1 <> 0 THEN '-' + CAST(a.Poziom1 AS varchar(10)) ELSE '' END
    + CASE WHEN a.Poziom2 <> 0 THEN '-' + CAST(a.Poziom2 AS varchar(10)) ELSE '' END
    + CASE WHEN a.Poziom3 <> 0 THEN '-' + CAST(a.Poziom3 AS varchar(10)) ELSE '' END
    + CASE WHEN a.Poziom4 <> 0 THEN '-' + CAST(a.Poziom4 AS varchar(10)) ELSE '' END
    + CASE WHEN a.Poziom5 <> 0 THEN '-' + CAST(a.Poziom5 AS varchar(10)) ELSE '' END + '-' LIKE ba.FullAccountName + '-%'))";

        /// <summary>
        /// Amount, description and period date of the creation record: document {0} of year {1}, record
        /// id for settlements {2} (BillingPlanDataDbo).
        /// </summary>
        public static string BillingPlanPreviewData { get; } =
            @"SELECT z.kwota AS Amount, z.opis AS Description, ISNULL(d.dataokr, d.datawpr) AS Date
FROM [FK].[zapisy] z
JOIN [FK].[dokumenty] d ON d.id = z.dokument AND d.rokId = z.rokId
WHERE z.dokument = {0} AND z.rokId = {1} AND z.idDlaRozliczen = {2}";

        /// <summary>
        /// Plans without a creation document that have instalments between {0} and {1} (yyyyMMdd):
        /// amount, corrections, opening balance on their side (Side 2 debit, 3 credit), billed when
        /// every instalment is, their account with its latest names
        /// (BillingPlanPreviewWithoutCreationDocDbo).
        /// </summary>
        public static string BillingPlanPreviewsWithoutDocs { get; } =
            @"SELECT p.Id, p.Description, p.Amount, p.IsBilled, p.CorrectionCost,
    CASE WHEN p.strona = 1 THEN p.Amount + p.CorrectionsBefore - p.InstallmentsBefore END AS DueBO,
    CASE WHEN p.strona <> 1 THEN p.Amount + p.CorrectionsBefore - p.InstallmentsBefore END AS HaveBO,
    CAST(CASE WHEN p.strona = 1 THEN 2 ELSE 3 END AS smallint) AS Side,
    p.DocumentDate, CAST(NULL AS datetime) AS IncomeDate, p.DocumentDate AS PeriodDate, p.State, CAST(0 AS tinyint) AS DimensioningStatus,
    p.Synt, p.Lvl1, p.Lvl2, p.Lvl3, p.Lvl4, p.Lvl5,
    n0.NazwaKonta AS SyntName, n1.NazwaKonta AS NameLvl1, n2.NazwaKonta AS NameLvl2, n3.NazwaKonta AS NameLvl3,
    n4.NazwaKonta AS NameLvl4, n5.NazwaKonta AS NameLvl5
FROM (
    SELECT ro.BillingPlanId AS Id, ro.BillingPlanDescription AS Description, ro.BillingPlanCost AS Amount,
        ro.BillingPlanDate AS DocumentDate, ro.strona,
        ro.zapisTworzSynt AS Synt, ro.zapisTworzPoz1 AS Lvl1, ro.zapisTworzPoz2 AS Lvl2, ro.zapisTworzPoz3 AS Lvl3,
        ro.zapisTworzPoz4 AS Lvl4, ro.zapisTworzPoz5 AS Lvl5,
        CAST(MIN(CASE WHEN ro.korekta = 0 AND ro.dokRozliczId IS NULL THEN 0 ELSE 1 END) AS bit) AS IsBilled,
        SUM(CASE WHEN ro.korekta = 1 THEN ro.kwota END) AS CorrectionCost,
        ISNULL(SUM(CASE WHEN ro.korekta = 1 AND ro.data < '{0}' THEN ro.kwota END), 0) AS CorrectionsBefore,
        ISNULL(SUM(CASE WHEN ro.korekta = 0 AND ro.data < '{0}' THEN ro.kwota END), 0) AS InstallmentsBefore,
        MIN(ro.stan) AS State
    FROM [FK].[RMK_RozliczeniaMiedzyokrBezDokumentu] ro
    GROUP BY ro.BillingPlanId, ro.BillingPlanDescription, ro.BillingPlanCost, ro.BillingPlanDate, ro.strona,
        ro.zapisTworzSynt, ro.zapisTworzPoz1, ro.zapisTworzPoz2, ro.zapisTworzPoz3, ro.zapisTworzPoz4, ro.zapisTworzPoz5
    HAVING MIN(ro.data) <= '{1}' AND MAX(ro.data) >= '{0}'
) p
OUTER APPLY (SELECT TOP 1 a.NazwaKonta FROM [FK].[Accounts] a WHERE a.Syntetyka = p.Synt AND a.Poziom1 = 0 AND a.Poziom2 = 0 AND a.Poziom3 = 0 AND a.Poziom4 = 0 AND a.Poziom5 = 0 ORDER BY a.RokId DESC) n0
OUTER APPLY (SELECT TOP 1 a.NazwaKonta FROM [FK].[Accounts] a WHERE a.Syntetyka = p.Synt AND a.Poziom1 = p.Lvl1 AND a.Poziom2 = 0 AND a.Poziom3 = 0 AND a.Poziom4 = 0 AND a.Poziom5 = 0 ORDER BY a.RokId DESC) n1
OUTER APPLY (SELECT TOP 1 a.NazwaKonta FROM [FK].[Accounts] a WHERE a.Syntetyka = p.Synt AND a.Poziom1 = p.Lvl1 AND a.Poziom2 = p.Lvl2 AND a.Poziom3 = 0 AND a.Poziom4 = 0 AND a.Poziom5 = 0 ORDER BY a.RokId DESC) n2
OUTER APPLY (SELECT TOP 1 a.NazwaKonta FROM [FK].[Accounts] a WHERE a.Syntetyka = p.Synt AND a.Poziom1 = p.Lvl1 AND a.Poziom2 = p.Lvl2 AND a.Poziom3 = p.Lvl3 AND a.Poziom4 = 0 AND a.Poziom5 = 0 ORDER BY a.RokId DESC) n3
OUTER APPLY (SELECT TOP 1 a.NazwaKonta FROM [FK].[Accounts] a WHERE a.Syntetyka = p.Synt AND a.Poziom1 = p.Lvl1 AND a.Poziom2 = p.Lvl2 AND a.Poziom3 = p.Lvl3 AND a.Poziom4 = p.Lvl4 AND a.Poziom5 = 0 ORDER BY a.RokId DESC) n4
OUTER APPLY (SELECT TOP 1 a.NazwaKonta FROM [FK].[Accounts] a WHERE a.Syntetyka = p.Synt AND a.Poziom1 = p.Lvl1 AND a.Poziom2 = p.Lvl2 AND a.Poziom3 = p.Lvl3 AND a.Poziom4 = p.Lvl4 AND a.Poziom5 = p.Lvl5 ORDER BY a.RokId DESC) n5";
    }
}
