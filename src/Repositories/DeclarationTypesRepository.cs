/*
 * Exposes the DeclarationType enum as id/name pairs for pick lists, using each member's
 * GetDescription() text as the name. GetAll returns every member in the order Enum.GetValues
 * yields them, while GetAllMainTypes keeps only values up to 100 and sorts them alphabetically by
 * description.
 */
using PrilaDex.Common.Tools;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public static class DeclarationTypesRepository
    {
        public static List<KeyValueDTO> GetAll()
        {
            var items = new List<KeyValueDTO>();
            var list = Enum.GetValues(typeof(DeclarationType));

            // The loop variable unboxes each enum value straight to int, so it relies on
            // DeclarationType having int as its underlying type.
            foreach (int item in list)
                items.Add(new KeyValueDTO
                {
                    Id = item,
                    Name = ((DeclarationType)Enum.ToObject(typeof(DeclarationType), item)).GetDescription()
                });

            return items;
        }

        public static List<KeyValueDTO> GetAllMainTypes()
        {
            var items = new List<KeyValueDTO>();
            var list = Enum.GetValues(typeof(DeclarationType));

            foreach (int item in list)
                if (item <= 100)
                    items.Add(new KeyValueDTO
                    {
                        Id = item,
                        Name = ((DeclarationType)Enum.ToObject(typeof(DeclarationType), item)).GetDescription()
                    });

            // Sorting by Name puts the list in description order rather than numeric order.
            return items.OrderBy(x => x.Name).ToList();
        }
    }
}
