// Stand-in for the maker's shared framework (PrilaDex.Common.SQL.DAL.DynamicDataAccess): the
// description of one field of a dynamic query.
using System;
using PrilaDex.App.Interfaces.DynamicDataAccess;

namespace PrilaDex.Common.SQL.DAL.DynamicDataAccess
{
    public class DynamicPropertyData : IDynamicPropertyData
    {
        public string FieldName { get; set; }

        public Type FieldType { get; set; }
    }
}
