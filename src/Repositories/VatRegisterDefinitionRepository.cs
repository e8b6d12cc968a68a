/*
 * Reads VAT register definitions through Entity Framework. AutoMapper's ProjectTo projects the
 * entities into VatRegisterDefinitionDTO, so the mapping is translated into the SQL query. Each
 * read uses a new context and AsNoTracking, and its results are materialized before the context is
 * disposed.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using AutoMapper.QueryableExtensions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.Interfaces;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class VatRegisterDefinitionRepository : IVatRegisterDefinitionRepository
    {
        private readonly global::AutoMapper.IMapper _mapper;

        public VatRegisterDefinitionRepository(IFactory<global::AutoMapper.IMapper> mapperFactory)
        {
            // The mapper is taken from the factory once per repository, and its
            // ConfigurationProvider drives every projection below.
            _mapper = mapperFactory.Get();
        }
        public IList<VatRegisterDefinitionDTO> ReadAllVatRegisterDefinitions()
        {
            using (var context = new FkApiDbContext())
            {
                return context.VatRegisterDefinitions
                    .AsNoTracking()
                    .ProjectTo<VatRegisterDefinitionDTO>(_mapper.ConfigurationProvider)
                    .ToList();
            }
        }

        public IList<VatRegisterDefinitionDTO> ReadAllNonBlokcingVatRegisterDefinitions()
        {
            using (var context = new FkApiDbContext())
            {
                // Only rows whose Zablok equals 0 are returned.
                return context.VatRegisterDefinitions
                    .AsNoTracking()
                    .Where(x => x.Zablok == 0)
                    .ProjectTo<VatRegisterDefinitionDTO>(_mapper.ConfigurationProvider)
                    .ToList();
            }
        }

        public VatRegisterDefinitionDTO ReadVatRegisterDefinitionById(int id)
        {
            using (var context = new FkApiDbContext())
            {
                // FirstOrDefault returns null when no definition has this id.
                return context.VatRegisterDefinitions
                    .AsNoTracking()
                    .Where(x => x.Id == id)
                    .ProjectTo<VatRegisterDefinitionDTO>(_mapper.ConfigurationProvider)
                    .FirstOrDefault();
            }
        }
    }
}
