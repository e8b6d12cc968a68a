using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity.Spatial;


namespace PrilaDex.FK.Api.DAL.Entities
{
    /// <summary>
    /// Document feature value. Only Ojciec is marked [Key], but DocumentFeaturesMap keys the table on
    /// RokId, Rodzaj, Typ and Ojciec, and EF takes the map's key over the attribute.
    /// </summary>
    public class CechyDokumentu
    {
        public Int16 RokId { get; set; }
        public byte Rodzaj { get; set; }
        public Int32 Typ { get; set; }
        [Key]
        public Int32 Ojciec { get; set; }
        public Int32 Wartosc { get; set; }
    }
}
