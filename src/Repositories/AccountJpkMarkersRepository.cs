/*
 * Reads JPK_KR_PD account marker dictionaries and the RPD main positions from an XSD schema file
 * stored under the application's executable folder. The file is loaded again on every call and
 * searched by XSD element names; nothing is cached between calls. ReadMarkersForUnit maps a unit
 * type, or the tax flag, to the name of a schema simpleType through GetXSDMarkersElementName and
 * turns that type's enumerations into DTOs. ReadRPDMainPositions finds the RPD element and returns
 * its K_1 to K_8 children with their documentation text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using PrilaDex.FK.Api.Interfaces.Enums;
using PrilaDex.FK.Api.Interfaces.Models;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
	public class AccountJpkMarkersRepository : IAccountJpkMarkersRepository
	{
		private const string _LoadingError = "Błąd ładowania znaczników ze schemy JPK_KR_PD";
		private const string OtherMarkerShortcut = "INNE";
		private const string OtherMarkerDescription = "Inne, niewskazane w słowniku";

		/// <summary>
		/// Supplies ApplicationExeFolder, which SchemaFileWithPath uses as the root of the schema
		/// path.
		/// </summary>
		private readonly PrilaDex.App.Interfaces.IApplicationFolders _applicationFolders;

		public AccountJpkMarkersRepository(PrilaDex.App.Interfaces.IApplicationFolders applicationFolders)
		{
			_applicationFolders = applicationFolders;
		}

		public List<AccountJpkMarkerDTO> ReadMarkersForUnit(JPK_KR_PD_UnitType? unitType, bool taxMarkers)
		{
			// A null unit type is accepted only when tax markers are requested, because the tax
			// marker type name does not depend on the unit.
			if (!unitType.HasValue && !taxMarkers)
			{
				throw new ArgumentException("Niepoprawne dane wejściowe", nameof(unitType));
			}

			// The all-accounts unit has no dictionary in the schema, so it gets one fixed INNE
			// marker without opening the file; with taxMarkers set it falls through and reads the
			// tax dictionary.
			if ((unitType == JPK_KR_PD_UnitType.JPK_KR_PD_Wszystkie_konta) && !taxMarkers)
			{
				return new List<AccountJpkMarkerDTO>
				{
					new AccountJpkMarkerDTO(OtherMarkerShortcut, OtherMarkerDescription, unitType)
				};
			}

			// A null name means the unit type has no case in the switch and is rejected below.
			string elemName = GetXSDMarkersElementName(unitType, taxMarkers);

			if(elemName == null)
			{
				throw new ArgumentException("Niepoprawny typ jednostki", nameof(unitType));
			}

			if(String.IsNullOrEmpty(elemName))
			{
				return new List<AccountJpkMarkerDTO>();
			}

			var xsd = XDocument.Load(SchemaFileWithPath);
			string xsdNamespace = XNamespace.Get("http://www.w3.org/2001/XMLSchema").NamespaceName;
			// The first xsd:simpleType whose name attribute equals the mapped name is used; if
			// there is none, loading fails with _LoadingError.
			var elem = xsd.Descendants(XName.Get("simpleType", xsdNamespace))
				.FirstOrDefault(st => st.Attribute("name")?.Value == elemName);
			if (elem == null)
			{
				throw new InvalidOperationException(_LoadingError);
			}

			// Each xsd:enumeration becomes one marker: its value attribute is the shortcut and its
			// annotation/documentation text is the description. A missing attribute or element
			// gives null, and the loop below rejects it.
			var result =
				elem.Descendants(XName.Get("enumeration", xsdNamespace))
					.Select(en => new AccountJpkMarkerDTO(
						en.Attribute("value")?.Value,
						en.Element(XName.Get("annotation", xsdNamespace))?.Element(XName.Get("documentation", xsdNamespace))?.Value,
						unitType))
					.ToList();

			// Check if any of markers has empty Shortcut (sc) or Description (text)
			foreach (AccountJpkMarkerDTO marker in result)
			{
				// One incomplete enumeration fails the whole load instead of returning a partial
				// list; a type with no enumerations gives an empty list.
				if (marker.Shortcut == null || marker.Description == null)
				{
					throw new InvalidOperationException(_LoadingError);
				}
			}

			return result;
		}

		public List<(string ElementName, string Documentation)> ReadRPDMainPositions()
		{
			var xsd = XDocument.Load(SchemaFileWithPath);
			XNamespace xsdNamespace = "http://www.w3.org/2001/XMLSchema"; // Namespace XML Schema ("xsd")

			// Specified element - by name = "RPD"
			var rpdComplexType = xsd.Descendants(xsdNamespace + "element")
				.FirstOrDefault(e => (string)e.Attribute("name") == "RPD");

			if (rpdComplexType == null)
			{
				throw new InvalidOperationException($"Nie znaleziono sekcji RPD w pliku: {SchemaFileWithPath}");
			}

			// Reading elements in RPD section - from K_1 to K_8
			var result = rpdComplexType.Descendants(xsdNamespace + "element")
				.Where(e => e.Attribute("name") != null &&
							e.Attribute("name").Value.StartsWith("K_") &&
							int.TryParse(e.Attribute("name").Value.Substring(2), out int kIndex) &&
							kIndex >= 1 && kIndex <= 8)
				.Select(e => (
					ElementName: e.Attribute("name").Value,
					Documentation: e.Descendants(xsdNamespace + "documentation")
								  .FirstOrDefault()?.Value ?? ""
				))
				.ToList();

			// The count must be exactly 8. A missing position, or a repeated K name nested under
			// RPD, makes the read fail.
			if(result.Count != 8)
			{
				throw new InvalidOperationException($"Nie znaleziono elementów 'K_1' do 'K_8' w pliku: {SchemaFileWithPath}");
			}

			return result;
		}

		/// <summary>
		/// The path is rebuilt on every access from the current executable folder plus a fixed
		/// relative path to version 1-1 of the schema.
		/// </summary>
		private string SchemaFileWithPath
		{
			get
			{
				string applPath = _applicationFolders.ApplicationExeFolder;
				return Path
					.Combine(applPath, "Resources", "XSD", "JPK_KR_PD", "1-1", "Schemat_JPK_KR_PD(1)_v1-1.xsd");
			}
		}

		/// <summary>
		/// Tax markers take priority over the unit type. Known units map to their simpleType names,
		/// the all-accounts unit maps to an empty string, and a null or unlisted unit gives null.
		/// </summary>
		private static string GetXSDMarkersElementName(JPK_KR_PD_UnitType? unitType, bool taxMarkers)
		{
			if (taxMarkers)
			{
				return "TMapKontaPD";
			}

			if (unitType.HasValue)
			{
				switch (unitType.Value)
				{
					case JPK_KR_PD_UnitType.JPK_KR_PD_Banki:
						return "TMapKontaBanki";
					case JPK_KR_PD_UnitType.JPK_KR_PD_Ubezpieczenia:
						return "TMapKontaUbezp";
					case JPK_KR_PD_UnitType.JPK_KR_PD_Konta_PP:
						return "TMapKontaPP";
					case JPK_KR_PD_UnitType.JPK_KR_PD_Konta_Funduszy_Inwestycyjnych:
						return "TMapKontaFI";
					case JPK_KR_PD_UnitType.JPK_KR_PD_Dom_Maklerski:
						return "TMapKontaDM";
					case JPK_KR_PD_UnitType.JPK_KR_PD_SKOK:
						return "TMapKontaSKOK";
					case JPK_KR_PD_UnitType.JPK_KR_PD_Osoby_Prawne_Podlegajace_Nadzorowi_ORPDiF:
						return "TMapKontaPOZ";
					case JPK_KR_PD_UnitType.JPK_KR_PD_Wszystkie_konta:
						return "";
				}
			}

			return null;
		}
	}
}
