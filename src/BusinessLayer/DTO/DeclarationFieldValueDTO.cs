using System;
using System.Globalization;

namespace PrilaDex.FK.Api.BusinessLayer.DTO
{
    /// <summary>
    /// The value of one field of a filled-in declaration (FK.POLAZES row) with the type of its field
    /// (FK.POLADEKL.typ). A field keeps its value in the one slot that fits its type.
    /// </summary>
    public class DeclarationFieldValueDTO
    {
        public DeclarationFieldValueDTO(int id, int idZesDekl, int nrPola, int? idPolaDekl,
            double? valKwota, string valString, short? valCheck, int? valInt,
            DateTime? valData, double? valKwota2, string valString2, string valString3,
            short? valCheck2, DateTime? valData2, DateTime? valData3,
            string extendedFields, int type)
        {
            Id = id;
            IdZesDekl = idZesDekl;
            NrPola = nrPola;
            IdPolaDekl = idPolaDekl;
            ValKwota = valKwota;
            ValString = valString;
            ValCheck = valCheck;
            ValInt = valInt;
            ValData = valData;
            ValKwota2 = valKwota2;
            ValString2 = valString2;
            ValString3 = valString3;
            ValCheck2 = valCheck2;
            ValData2 = valData2;
            ValData3 = valData3;
            ExtendedFields = extendedFields;
            Type = type;
        }

        public int Id { get; }
        public int IdZesDekl { get; }
        public int NrPola { get; }
        public int? IdPolaDekl { get; }
        public double? ValKwota { get; }
        public string ValString { get; }
        public short? ValCheck { get; }
        public int? ValInt { get; }
        public DateTime? ValData { get; }
        public double? ValKwota2 { get; }
        public string ValString2 { get; }
        public string ValString3 { get; }
        public short? ValCheck2 { get; }
        public DateTime? ValData2 { get; }
        public DateTime? ValData3 { get; }
        public string ExtendedFields { get; }
        public int Type { get; }

        /// <summary>
        /// The field's value: the first slot that holds one, of amount, text, check, integer and
        /// date; null when the field is empty.
        /// </summary>
        public object GetValue()
        {
            if (ValKwota.HasValue)
            {
                return ValKwota.Value;
            }
            if (ValString != null)
            {
                return ValString;
            }
            if (ValCheck.HasValue)
            {
                return ValCheck.Value;
            }
            if (ValInt.HasValue)
            {
                return ValInt.Value;
            }
            if (ValData.HasValue)
            {
                return ValData.Value;
            }
            return null;
        }

        /// <summary>
        /// The field number as text, by which the printed form names the field.
        /// </summary>
        public string GetFieldNumberString()
        {
            return NrPola.ToString(CultureInfo.InvariantCulture);
        }
    }
}
