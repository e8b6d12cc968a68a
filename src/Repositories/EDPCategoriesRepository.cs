using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Repositories;
using PrilaDex.Common.Tools;

namespace PrilaDex.FK.Api.DAL.Repositories
{
  public class EDPCategoriesRepository : IEDPCategoriesRepository
  {
    /// <summary>
    /// Declaration types are stored as their enum value plus 1000. Values above 2000 are category
    /// groups. For example, declaration 5 is stored as 1005.
    /// </summary>
    private const int DECLARATION_OFFSET = 1000;
    private const int MAIN_DECLARATION_LIMIT = 100;
    private const int CATEGORY_GROUP_OFFSET = 2000;

    /// <summary>
    /// Odczytuje dane z zasobu sql dla wskazanej grupy kategorii
    /// </summary>
    public List<HierarchicalDataDTO> ReadEDPCategoriesFromParent(CategoryGroups group)
    {
      var result = this.ReadAllEDPCategoriesHierarchically();
      return result?
       .Where(k => k.ParentID == (int) group)
       .ToList();
    }

    /// <summary>
    /// Read flat list of all available EDP Entry categories
    /// </summary>
    /// <returns>List of categories</returns>
    public List<KeyValueDTO> ReadAllEDPEntryCategory()
    {
        var result = new List<KeyValueDTO>();
        foreach (int number in Enum.GetValues(typeof(DeclarationType)))
        {

            // Main declarations are those below 100. Of the values at 100 or above, only the five
            // listed CLM declarations are offered.
            if(number < MAIN_DECLARATION_LIMIT 
                                        || number == (int)DeclarationType.CLMDeclaration38
                                        || number == (int)DeclarationType.CLMDeclaration40
                                        || number == (int)DeclarationType.CLMDeclaration41
                                        || number == (int)DeclarationType.CLMDeclaration42
                                        || number == (int)DeclarationType.CLMDeclaration39)
            {
                result.Add(new KeyValueDTO()
                {
                    Id = number + DECLARATION_OFFSET,
                    Name =  ((DeclarationType)Enum.ToObject(typeof(DeclarationType), number)).GetDescription()
                });
            }
        }

        // Declarations come first, sorted by name, and the other categories follow, also sorted by
        // name. The two blocks are never mixed.
        var sortedResult = result.OrderBy(x => x.Name).ToList();

        var categories = new List<KeyValueDTO>();

        foreach (var value in Enum.GetValues(typeof(EDPCategory)))
        {
            // Declaration is left out here because each declaration type was already added
            // individually above.
            if((int)value != (int)EDPCategory.Declaration){
                categories.Add(new KeyValueDTO()
                {
                    Id = (int)value,
                    Name =  ((EDPCategory)Enum.ToObject(typeof(EDPCategory), value)).GetDescription()
                });
            }
        }
        sortedResult.AddRange(categories.OrderBy(x => x.Name).ToList());
        
                
        return sortedResult;
    }

    /// <summary>
    /// Odczytuje z zasobu hierarchiczną listę dostępnych kategorii
    /// </summary>
    public List<HierarchicalDataDTO> ReadAllEDPCategoriesHierarchically()
    {
      return this.DeserializeEntriesStruct().Entries;
    }

    /// <summary>
    /// Odczytuje ze wskazanego zasobu danych serializowanych w postaci Xml 
    /// kategorie kosztu
    /// </summary>
    private EDPEntryForHierarchicalStruct DeserializeEntriesStruct()
    {
      EDPEntryForHierarchicalStruct data = null;
      var serializer = new XmlSerializer(typeof(EDPEntryForHierarchicalStruct));
      // The category tree is parsed from the embedded XML on every call and is not cached.
      using (TextReader reader = new StringReader(SqlResources.EDPEntries))
      {
        data = (EDPEntryForHierarchicalStruct)serializer.Deserialize(reader);
      }
      return data;
    }

    /// <summary>
    /// Zwraca kategorie deklaracji celnych na podstawie pozycji w Slowniku EDPEntry
    /// </summary>
    /// <param name="value">pozycja w slowniku EDPCategoryValue</param>
    public DeclarationType ReadDeclarationTypeCategory(int value)
    {
      // The bounds are exclusive, so 1000 and 2000 both return None. Inside the range, 1005 gives
      // declaration type 5.
      if (value > DECLARATION_OFFSET && value < CATEGORY_GROUP_OFFSET)
      {
        value -= DECLARATION_OFFSET;
        return (DeclarationType)value;
      }

      return DeclarationType.None;
    }


    /// <summary>
    /// Zwraca kategorie EDP na podstawie wartości w DataBase 
    /// </summary>
    public EDPCategory ReadEDPCategoryFromValue(int value)
    {
      if (IsDeclarationCategory(value))
        return EDPCategory.Declaration;

      // The value is cast without any check, so any number outside the declaration range becomes
      // an EDPCategory even if no member has that value.
      return (EDPCategory)value;
    }

    /// <summary>
    /// Zwraca pozycje w slowniku EDPEntry dla podanego typu deklaracji
    /// </summary>
    /// <param name="type">Typ deklaracji</param>
    public int ReadCategoryFromDeclarationType(DeclarationType type)
    {
      // None maps to 0 rather than 1000, so it never lands in the declaration range.
      if (type == DeclarationType.None)
        return 0;

      return (int)type + DECLARATION_OFFSET;
    }

    /// <summary>
    /// Sprawdza czy wartość kategorii jest na grupie
    /// </summary>
    /// <returns>True jeżeli wartość jst na grupie</returns>
    public bool IsCategoryGroup(int value)
    {
      // This is strictly greater, so 2000 itself is neither a group nor a declaration.
      return value > CATEGORY_GROUP_OFFSET;
    }

    /// <summary>
    /// Sprawdza czy wartość kategorii jest deklaracją
    /// </summary>
    /// <returns>True jeżeli wartość jst deklaracją</returns>
    public bool IsDeclarationCategory(int value)
    {
      return value > DECLARATION_OFFSET && value < CATEGORY_GROUP_OFFSET;
    }

    /// <summary>
    /// Odczytuje kategorie wartości wydatków
    /// </summary>
    public List<HierarchicalDataDTO> ReadEDPCategoryFromValues(List<String> extendedProperties)
    {
      var result = this.ReadAllEDPCategoriesHierarchically();
      var properties = new List<HierarchicalDataDTO>();

      foreach (String value in extendedProperties)
      {
        // Each name must parse as an EDPCategory member that has an entry in the XML. Otherwise
        // Enum.Parse or FirstOrDefault().ID throws.
        properties.Add(new HierarchicalDataDTO
        {
          ID = result.Where(k => k.ID == (int) Enum.Parse(typeof(EDPCategory), value))
            .FirstOrDefault().ID,
          ParentID = result.Where(k => k.ID == (int) Enum.Parse(typeof(EDPCategory), value))
            .FirstOrDefault().ParentID,
          Name = result.Where(k => k.ID == (int) Enum.Parse(typeof(EDPCategory), value))
            .FirstOrDefault().Name,
          Position = result.Where(k => k.ID == (int) Enum.Parse(typeof(EDPCategory), value))
            .FirstOrDefault().Position,
          Selected = result.Where(k => k.ID == (int) Enum.Parse(typeof(EDPCategory), value))
            .FirstOrDefault().Selected
        });
      }

      return properties.ToList();
    }
  }
}
