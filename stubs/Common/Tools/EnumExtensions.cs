// Stand-in for the maker's shared framework (PrilaDex.Common.Tools): the enum helpers.
using System;
using System.ComponentModel;
using System.Reflection;

namespace PrilaDex.Common.Tools
{
    /// <summary>
    /// Enum helpers.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// The text of the member's [Description], or the member's name when it has none (the
        /// number when the value names no member).
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            DescriptionAttribute attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute?.Description ?? value.ToString();
        }
    }
}
