/*
 * Maps EDP entry DTOs onto the FK.TABEXC table, giving each English property the name of its
 * existing column and capping the lengths of the account, description, document number and JPK V7
 * attribute text. Each Property call returns the same configuration for that property, so settings
 * split over two calls, as for Description, combine into one column definition.
 */
namespace PrilaDex.FK.Api.DAL.Mappings
{
    using Interfaces.DTO;
    using System.Data.Entity.ModelConfiguration;

    /// <summary>
    /// Mapowanie encji poprzez konfigurację bazową dostarczoną przez EF.
    /// </summary>
    public class EDPEntriesMap : EntityTypeConfiguration<EDPEntryDTO>
    {
        /// <summary>
        /// Mapowanie EDPEntryDTO.
        /// </summary>
        public EDPEntriesMap()
        {
            ToTable("TABEXC", "FK");
            HasKey(f => f.Id);
            // Most lines set only a name, so the type, nullability and size of those columns come
            // from the DTO property types by convention.
            Property(f => f.PeriodDate).HasColumnName("Okres");
            Property(f => f.Amount).HasColumnName("kwota");
            Property(f => f.CategoryId).HasColumnName("kategoria");
            Property(f => f.DeclarationId).HasColumnName("iddekl");
            Property(f => f.DeclarationField).HasColumnName("nrpola");
            // StatusId reads and writes column zrodlo, and SettlementId column rid, so a column
            // cannot be found from its property name alone.
            Property(f => f.StatusId).HasColumnName("zrodlo");
            // HasMaxLength(40) limits konto to 40 characters, and with no IsUnicode call it stays
            // a Unicode column by default.
            Property(f => f.Account).HasColumnName("konto").HasMaxLength(40);
            Property(f => f.Description).HasColumnName("opis");
            Property(f => f.Description).HasMaxLength(256);
            Property(f => f.YearId).HasColumnName("rokId");
            Property(f => f.DocumentId).HasColumnName("dokId");
            Property(f => f.IdForSettlement).HasColumnName("idDlaRozliczen");
            Property(f => f.OperationDate).HasColumnName("dataOper");
            Property(f => f.CreationDate).HasColumnName("dataWpr");
            Property(f => f.DocumentNumber).HasColumnName("NumerDok");
            Property(f => f.DocumentNumber).HasMaxLength(256);
            Property(f => f.UserId).HasColumnName("idUser");
            Property(f => f.SettlementId).HasColumnName("rid");
            Property(f => f.DocumentDate).HasColumnName("dataDokumentu");
            Property(f => f.ContractorId).HasColumnName("kthId");
            Property(f => f.ContractorName).HasColumnName("kthNazwa");
            Property(f => f.ContractorNIP).HasColumnName("KthNIP");
            Property(f => f.DeadlinePaymentDate).HasColumnName("DataUplywuTerminuZaplaty");
            Property(f => f.DateOfSettlementOrDisposal).HasColumnName("DataUregulowaniaLubZbycia");
            Property(f => f.SettledAfterAccYear).HasColumnName("poRoku");
            Property(f => f.AttrJpkV7Doc).HasColumnName("atrJpkV7Dok");
            Property(f => f.AttrJpkV7Doc).HasMaxLength(256);
            Property(f => f.DeclarationId).HasColumnName("iddekl");
            Property(f => f.DeclarationField).HasColumnName("nrpola");
            Property(f => f.AutomaticallyCalculatedAmount).HasColumnName("kwotaWyliczanaAutomatycznie");
        }
    }
}
