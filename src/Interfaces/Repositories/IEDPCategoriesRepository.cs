/*
 * Declares lookups over the EDP category tree. Whole-tree and subtree reads return
 * HierarchicalDataDTO lists. Int values convert to and from DeclarationType and EDPCategory, and
 * can be tested for being a group or a declaration category.
 */
using System;
using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Enums;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// The categories of EDP entries: declaration types, categories and their groups.
    /// </summary>
    public interface IEDPCategoriesRepository
    {
        List<HierarchicalDataDTO> ReadEDPCategoriesFromParent(CategoryGroups group);

        List<KeyValueDTO> ReadAllEDPEntryCategory();

        List<HierarchicalDataDTO> ReadAllEDPCategoriesHierarchically();

        DeclarationType ReadDeclarationTypeCategory(int value);

        EDPCategory ReadEDPCategoryFromValue(int value);

        int ReadCategoryFromDeclarationType(DeclarationType type);

        bool IsCategoryGroup(int value);

        bool IsDeclarationCategory(int value);

        /// <summary>
        /// Looks categories up from a list of string values rather than from ints.
        /// </summary>
        List<HierarchicalDataDTO> ReadEDPCategoryFromValues(List<String> extendedProperties);
    }
}
