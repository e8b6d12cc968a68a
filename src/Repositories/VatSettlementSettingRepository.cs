/*
 * Reads VAT settlement settings without tracking and projects them to DTOs through an AutoMapper
 * configuration taken from the injected factory: either all of them, or those of one kind that
 * belong to one financial year.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.BusinessLayer.Enums;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class VatSettlementSettingRepository : IVatSettlementSettingRepository
    {
        private readonly IMapper _mapper;

        public VatSettlementSettingRepository(IFactory<IMapper> mapperFactory)
        {
            _mapper = mapperFactory.Get();
        }

        public IList<VatSettlementSettingDTO> ReadAllVatSettlementSettings()
        {
            using (FkApiDbContext fkApiDbContext = new FkApiDbContext())
                return fkApiDbContext.VatSettlementSettings.AsNoTracking().ProjectTo<VatSettlementSettingDTO>(_mapper.ConfigurationProvider).ToList();
        }

        public IList<VatSettlementSettingDTO> ReadVatSettlementSettingForRegisterSettingKind(short yearId, RegisterSettingKind settingKind)
        {
            // A setting belongs to the year only when its Data equals that year's StartDate
            // exactly, so settings dated on any other day are never returned; the kind is compared
            // by the int values of both enums.
            using (FkApiDbContext fkApiDbContext = new FkApiDbContext())
                return fkApiDbContext.VatSettlementSettings.AsNoTracking()
                    .Join(fkApiDbContext.FinancialYears, vs => vs.Data, fy => fy.StartDate, (vs, fy) => new { vs , fy})
                    .Where(x => (int)x.vs.Rodzaj == (int)settingKind && x.fy.rokId == yearId)
                    .Select(x => x.vs)
                    .ProjectTo<VatSettlementSettingDTO>(_mapper.ConfigurationProvider).ToList();
        }
    }
}
