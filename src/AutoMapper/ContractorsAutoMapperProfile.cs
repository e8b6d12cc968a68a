/*
 * Defines how two entity types are copied into their DTOs: each map pairs a destination property
 * with a source property, because the entity and DTO names mostly differ. Both maps go one way
 * only, from entity to DTO.
 */
using AutoMapper;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.Entities;

namespace PrilaDex.FK.Api.DAL.AutoMapper
{
	/// <summary>
	/// AutoMapper reads the maps from this constructor only when an instance of the profile is
	/// added to a mapper configuration.
	/// </summary>
	public class ContractorsAutoMapperProfile : Profile
	{
		/// <summary>
		/// MapFrom links each pair directly, so renaming a property on either side needs a change
		/// here. Destination members not listed fall back to AutoMapper's same-name matching. For
		/// example, Kontrahent fills ContractorId and Kraj fills CoutryCode.
		/// </summary>
		public ContractorsAutoMapperProfile()
		{
			//KontrahenciJednorazowi
			CreateMap<KontrahenciJednorazowi, OneTimeContractorDTO>()
			.ForMember(dest => dest.YearId, opt => opt.MapFrom(src => src.RokId))
			.ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
			.ForMember(dest => dest.Nip, opt => opt.MapFrom(src => src.Nip))
			.ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Nazwa))
			.ForMember(dest => dest.Place, opt => opt.MapFrom(src => src.Miejscowosc))
			.ForMember(dest => dest.Street, opt => opt.MapFrom(src => src.Ulica))
			.ForMember(dest => dest.HouseNo, opt => opt.MapFrom(src => src.NumerDomu))
			.ForMember(dest => dest.ApartmentNo, opt => opt.MapFrom(src => src.NumerMieszk))
			.ForMember(dest => dest.ZipCode, opt => opt.MapFrom(src => src.Kod));

			//DaneKontrahenta
			CreateMap<DaneKontrahenta, DocumentContractorDataDTO>()
				.ForMember(dest => dest.Id, opt => opt.MapFrom(src => src.Id))
				.ForMember(dest => dest.Name, opt => opt.MapFrom(src => src.Nazwa))
				.ForMember(dest => dest.Nip, opt => opt.MapFrom(src => src.Nip))
				.ForMember(dest => dest.CoutryCode, opt => opt.MapFrom(src => src.Kraj))
				.ForMember(dest => dest.Place, opt => opt.MapFrom(src => src.Miejscowosc))
				.ForMember(dest => dest.Street, opt => opt.MapFrom(src => src.Ulica))
				.ForMember(dest => dest.HouseNo, opt => opt.MapFrom(src => src.Dom))
				.ForMember(dest => dest.ApartamenNo, opt => opt.MapFrom(src => src.Lokal))
				.ForMember(dest => dest.PostCode, opt => opt.MapFrom(src => src.KodPocztowy))
				.ForMember(dest => dest.PostCity, opt => opt.MapFrom(src => src.Poczta))
				.ForMember(dest => dest.BaseCode, opt => opt.MapFrom(src => src.Baza))
				.ForMember(dest => dest.ContractorId, opt => opt.MapFrom(src => src.Kontrahent));
		}
	}
}
