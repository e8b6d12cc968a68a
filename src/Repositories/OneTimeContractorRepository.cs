/*
 * Reads one-time contractor records and returns them as DTOs, using the AutoMapper configuration
 * fetched once from the injected factory. Every method opens its own context, turns off change
 * tracking, and materializes the results before the context is disposed. NIP comparisons strip
 * hyphens from both the stored and the supplied value, so "123-456" and "123456" are treated as
 * equal.
 */
using AutoMapper;
using AutoMapper.QueryableExtensions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class OneTimeContractorRepository : IOneTimeContractorRepository
    {
        private readonly IMapper _mapper;
        public OneTimeContractorRepository(IFactory<IMapper> mapperFactory)
        {
            _mapper = mapperFactory.Get();
        }
        public IList<OneTimeContractorDTO> ReadAllOneTimeContractors()
        {
            using FkApiDbContext context = new FkApiDbContext();
            // If the contractor set is null, the method returns null rather than an empty list.
            return context.OneTimeContractors?.AsNoTracking().ProjectTo<OneTimeContractorDTO>(_mapper.ConfigurationProvider).ToList();
        }
        public IList<OneTimeContractorDTO> ReadOneTimeContractors(short yearId)
        {
            using FkApiDbContext context = new FkApiDbContext();
            return context.OneTimeContractors.AsNoTracking().Where(i => i.RokId == yearId).ProjectTo<OneTimeContractorDTO>(_mapper.ConfigurationProvider).ToList();
        }
        public OneTimeContractorDTO ReadOneTimeContractor(string nip, short yearId)
        {
            using FkApiDbContext context = new FkApiDbContext();            
            // Returns the first match for the year, or null when there is none; the supplied nip
            // is hyphen-stripped in the query, so it must not be null.
            return context.OneTimeContractors.AsNoTracking().Where(i => string.Compare(i.Nip.Replace("-", ""), nip.Replace("-", "")) == 0 && i.RokId == yearId).ProjectTo<OneTimeContractorDTO>(_mapper.ConfigurationProvider).FirstOrDefault();
        }
        public OneTimeContractorDTO ReadOneTimeContractor(int? id)
        {
            using FkApiDbContext context = new FkApiDbContext();
            return context.OneTimeContractors.AsNoTracking().Where(i => i.Id == id).ProjectTo<OneTimeContractorDTO>(_mapper.ConfigurationProvider).FirstOrDefault();
        }
        public bool OneTimeContractorForPeriodExists(string nip, short yearId)
        {
            using FkApiDbContext context = new FkApiDbContext();
            return context.OneTimeContractors.AsNoTracking().Any(k => string.Compare(k.Nip.Replace("-", ""), nip.Replace("-", "")) == 0 && k.RokId == yearId);

        }
        public bool OneTimeContractorForPeriodExists(int? id, short yearId)
        {
            if (id == null)
                return false;
            using FkApiDbContext context = new FkApiDbContext();
            // True only when the record with this id exists and another record in yearId with a
            // different id, a non-null NIP and the same hyphen-free NIP also exists; the record
            // never counts as its own match.
            return context.OneTimeContractors.AsNoTracking().Any(k1 => k1.Id == id && context.OneTimeContractors.Any(k2 => k2.RokId == yearId && k2.Id != id && k2.Nip != null && k2.Nip.Replace("-", "") == k1.Nip.Replace("-", "")));

        }
    }
}
