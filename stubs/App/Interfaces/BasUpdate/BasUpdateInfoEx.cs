// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces.BasUpdate): a notice that a
// row of a database table has changed, with the changed row's field values.
using System;
using System.Collections.Generic;

namespace PrilaDex.App.Interfaces.BasUpdate
{
    public class BasUpdateInfoEx
    {
        private readonly IDictionary<string, string> fields;

        public BasUpdateInfoEx(string tableName, IDictionary<string, string> fields)
        {
            TableName = tableName;
            this.fields = fields;
        }

        public string TableName { get; }

        public bool HasData()
        {
            return fields != null && fields.Count > 0;
        }

        /// <summary>The field's value as a number, or null when the field is missing or not a number.</summary>
        public int? FieldToInt(string fieldName)
        {
            if (fields != null && fields.TryGetValue(fieldName, out var value) && int.TryParse(value, out var number))
            {
                return number;
            }
            return null;
        }
    }
}
