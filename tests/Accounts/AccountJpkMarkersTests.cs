/*
 * Checks how AccountJpkMarkersRepository reads JPK_KR_PD markers and RPD positions from an XSD
 * file placed under the host's application folder. Each test writes its own schema. Enumerations
 * in named simple types supply the markers and their documentation, and a chosen number of K_
 * elements inside RPD supplies the main positions.
 */
using System;
using System.IO;
using System.Linq;
using PrilaDex.FK.Api.DAL.Repositories;
using PrilaDex.FK.Api.Interfaces.Enums;
using Xunit;

namespace PrilaDex.FK.Api.DAL.Tests.Accounts
{
    public class AccountJpkMarkersTests
    {
        /// <summary>
        /// {0} is replaced by the K_ position elements. There is no dictionary for Dom_Maklerski at
        /// all, and S1 has no documentation, which gives the two failure cases in the second test.
        /// </summary>
        private const string Schema = @"<xsd:schema xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <xsd:simpleType name=""TMapKontaBanki""><xsd:restriction base=""xsd:string"">
    <xsd:enumeration value=""B1""><xsd:annotation><xsd:documentation>Kasa</xsd:documentation></xsd:annotation></xsd:enumeration>
    <xsd:enumeration value=""B2""><xsd:annotation><xsd:documentation>Kredyty</xsd:documentation></xsd:annotation></xsd:enumeration>
  </xsd:restriction></xsd:simpleType>
  <xsd:simpleType name=""TMapKontaPD""><xsd:restriction base=""xsd:string"">
    <xsd:enumeration value=""PD1""><xsd:annotation><xsd:documentation>Przychody</xsd:documentation></xsd:annotation></xsd:enumeration>
  </xsd:restriction></xsd:simpleType>
  <xsd:simpleType name=""TMapKontaSKOK""><xsd:restriction base=""xsd:string"">
    <xsd:enumeration value=""S1""/>
  </xsd:restriction></xsd:simpleType>
  <xsd:element name=""RPD""><xsd:complexType><xsd:sequence>{0}
    <xsd:element name=""Razem""/>
  </xsd:sequence></xsd:complexType></xsd:element>
</xsd:schema>";

        private static AccountJpkMarkersRepository Repository(int positions)
        {
            // A separate folder for each position count, so schemas written with different counts
            // do not overwrite each other.
            var folder = Path.Combine(AppContext.BaseDirectory, "jpk-markers-" + positions);
            var schemaFolder = Directory.CreateDirectory(Path.Combine(folder, "Resources", "XSD", "JPK_KR_PD", "1-1")).FullName;
            // For example, positions 2 gives K_1 documented "Poz 1" followed by K_2 documented
            // "Poz 2".
            var rpd = string.Concat(Enumerable.Range(1, positions).Select(k =>
                $@"<xsd:element name=""K_{k}""><xsd:annotation><xsd:documentation>Poz {k}</xsd:documentation></xsd:annotation></xsd:element>"));
            File.WriteAllText(Path.Combine(schemaFolder, "Schemat_JPK_KR_PD(1)_v1-1.xsd"), string.Format(Schema, rpd));
            // The repository finds the schema only through ApplicationExeFolder, under
            // Resources/XSD/JPK_KR_PD/1-1.
            return new AccountJpkMarkersRepository(new Host { ApplicationExeFolder = folder });
        }

        [Fact]
        public void MarkersForUnit_AreTheSchemaDictionaryOfTheUnit_OrOfTaxMarkers()
        {
            var repository = Repository(8);

            // A unit reads its own dictionary: the banks unit gets the B1 and B2 enumerations
            // together with their documentation as descriptions.
            var banks = repository.ReadMarkersForUnit(JPK_KR_PD_UnitType.JPK_KR_PD_Banki, false);
            // With no unit but the tax flag set, the PD dictionary is read instead.
            var tax = repository.ReadMarkersForUnit(null, true);
            // The all-accounts unit gives a single fixed INNE marker instead of a schema
            // dictionary.
            var all = repository.ReadMarkersForUnit(JPK_KR_PD_UnitType.JPK_KR_PD_Wszystkie_konta, false).Single();

            Assert.Equal(new[] { "B1 Kasa", "B2 Kredyty" }, banks.Select(m => m.Shortcut + " " + m.Description));
            Assert.All(banks, m => Assert.Equal(JPK_KR_PD_UnitType.JPK_KR_PD_Banki, m.UnitType));
            Assert.Equal("PD1 Przychody", tax.Single().Shortcut + " " + tax.Single().Description);
            Assert.Equal(("INNE", JPK_KR_PD_UnitType.JPK_KR_PD_Wszystkie_konta), (all.Shortcut, all.UnitType));
        }

        [Fact]
        public void MarkersForUnit_FailOnNoUnit_AMissingDictionary_OrAnUndocumentedMarker()
        {
            var repository = Repository(8);

            // No unit and no tax flag, or a value outside the enum, is an argument error.
            Assert.Throws<ArgumentException>(() => repository.ReadMarkersForUnit(null, false));
            Assert.Throws<ArgumentException>(() => repository.ReadMarkersForUnit((JPK_KR_PD_UnitType)99, false));
            // A defined unit with no simple type in the schema, or an enumeration with no
            // documentation, fails as an invalid operation.
            Assert.Throws<InvalidOperationException>(() => repository.ReadMarkersForUnit(JPK_KR_PD_UnitType.JPK_KR_PD_Dom_Maklerski, false));
            Assert.Throws<InvalidOperationException>(() => repository.ReadMarkersForUnit(JPK_KR_PD_UnitType.JPK_KR_PD_SKOK, false));
        }

        [Fact]
        public void RpdMainPositions_AreK1ToK8_AndAnIncompleteSetFails()
        {
            // Nine positions are written but only K_1 to K_8 come back, with their documentation
            // as text.
            var positions = Repository(9).ReadRPDMainPositions();

            Assert.Equal(Enumerable.Range(1, 8).Select(k => ($"K_{k}", $"Poz {k}")), positions);
            // Seven positions are not enough and the read fails.
            Assert.Throws<InvalidOperationException>(() => Repository(7).ReadRPDMainPositions());
        }
    }
}
