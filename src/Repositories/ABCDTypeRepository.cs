/*
 * Returns a fixed catalogue of four entries, ids 1 to 4 named A to D, without touching any data
 * store.
 */
using PrilaDex.FK.Api.BusinessLayer.Entities;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class ABCDTypeRepository : IABCDTypeRepository
    {
        public List<KeyValueDTO> ReadAllABCDType()
        {
           // A new list is built on every call, so callers can change it without affecting later
           // results.
           return new List<KeyValueDTO> {
                new KeyValueDTO{ Id =1, Name ="A"},
                new KeyValueDTO{ Id =2, Name ="B"},
                new KeyValueDTO{ Id =3, Name ="C"},
                new KeyValueDTO{ Id =4, Name ="D"}
            };
        }
    }
}
