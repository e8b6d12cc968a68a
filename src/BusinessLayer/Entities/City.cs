/*
 * Holds a city's Guid, numeric Id, active switch, position, shortcut and title as settable
 * properties with no logic.
 */
using System;

namespace PrilaDex.FK.Api.BusinessLayer.Entities
{
    /// <summary>
    /// City.
    /// </summary>
    public class City
    {
        public Guid Guid { get; set; }
        public int Id { get; set; }
        public bool IsActive { get; set; }
        public int Position { get; set; }
        public string Shortcut { get; set; }
        public string Title { get; set; }
    }
}
