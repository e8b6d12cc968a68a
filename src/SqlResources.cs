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
    }
}
