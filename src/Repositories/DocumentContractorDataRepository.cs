using System.Collections.Generic;
using System.Linq;
using AutoMapper.QueryableExtensions;
using PrilaDex.FK.Api.BusinessLayer.DTO;
using PrilaDex.FK.Api.DAL.Entities;
using PrilaDex.FK.Api.Interfaces.Factories;
using PrilaDex.FK.Api.Interfaces.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    /// <summary>
    /// Klasa implementuje metody odpowiedzialne za operacje bazodanowe wymagane przez repozytorium (<c>IDocumentContractorDataRepository</c>).
    /// </summary>
    public class DocumentContractorDataRepository : IDocumentContractorDataRepository
    {
        /// <summary>
        /// Resolved once in the constructor and reused for every projection this instance runs.
        /// </summary>
        private readonly global::AutoMapper.IMapper _mapper;

        public DocumentContractorDataRepository(IFactory<global::AutoMapper.IMapper> mapperFactory)
        {
            _mapper = mapperFactory.Get();
        }

        /// <summary>
        /// Metoda odczytuje wszystkie obiekty <c>DocumentContractorDataDTO</c>, o określonym numerze NIP, które znajdują się w bazie.
        /// </summary>
        /// <returns>Lista obiektów <c>DocumentContractorDataDTO</c>, które znajdują się w bazie.</returns>
        public IList<DocumentContractorDataDTO> ReadContractorDataFromMultipleYears(string nip)
        {
            // A new context per call, disposed before returning. ToList inside the using block
            // runs the query while the connection is still open.
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // Exact match on Nip, with no year filter, so rows from all years come back.
                // AsNoTracking keeps the results out of the change tracker. ProjectTo turns the
                // DTO mapping into the SQL select, so the mapper configuration must be
                // translatable to SQL. Returns an empty list when nothing matches.
                return db.ContractorData
                    .AsNoTracking()
                    .Where(c => c.Nip == nip)
                    .ProjectTo<DocumentContractorDataDTO>(_mapper.ConfigurationProvider)
                    .ToList();
            }
        }

        /// <summary>
        /// Metoda odczytuje obiekt <c>DocumentContractorDataDTO</c> na podstawie Id.
        /// </summary>
        /// <returns>Obiekt <c>DocumentContractorDataDTO</c>.</returns>
        public DocumentContractorDataDTO ReadContractorData(int id)
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // Returns null when no row has this id.
                return db.ContractorData
                    .AsNoTracking()
                    .Where(c => c.Id == id)
                    .ProjectTo<DocumentContractorDataDTO>(_mapper.ConfigurationProvider)
                    .FirstOrDefault();
            }
        }

        /// <summary>
        /// Metoda do tworzenia i zapisywania nowego obiektu DaneKontrahenta (<see cref="Entities.DaneKontrahenta"/>) do tabeli dbo.DaneKontrahenta.
        /// </summary>
        /// <returns>Id utworzonego elementu.</returns>
        public int CreateContractorData(DocumentContractorDataDTO documentContractorData)
        {
            using (FkApiDbContext db = new FkApiDbContext())
            {
                // The DTO is copied field by field here instead of through the mapper. A new DTO
                // property is not stored unless it is added here.
                var contractorData = new DaneKontrahenta()
                {
                    Nazwa = documentContractorData.Name,
                    Nip = documentContractorData.Nip,
                    Kraj = documentContractorData.CoutryCode,
                    Miejscowosc = documentContractorData.Place,
                    Ulica = documentContractorData.Street,
                    Dom = documentContractorData.HouseNo,
                    Lokal = documentContractorData.ApartamenNo,
                    KodPocztowy = documentContractorData.PostCode,
                    Poczta = documentContractorData.PostCity,
                    Baza = documentContractorData.BaseCode,
                    Kontrahent = documentContractorData.ContractorId
                };

                db.ContractorData.Add(contractorData);
                db.SaveChanges();

                // Read after SaveChanges, because that is when Entity Framework writes the
                // database-generated key back into the entity.
                return contractorData.Id; 
            } 
        }
    }
}
