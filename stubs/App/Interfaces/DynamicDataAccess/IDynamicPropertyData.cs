// Stand-in for the maker's shared framework (PrilaDex.App.Interfaces): one field of a table that
// a dynamic query reads.
using System;

namespace PrilaDex.App.Interfaces.DynamicDataAccess
{
    public interface IDynamicPropertyData
    {
        string FieldName { get; }

        Type FieldType { get; }
    }
}
