// Stand-in for the program's cloud interfaces (Lorvomex.Business.Cloud.Interfaces.DTO): the
// contractor of a document as the cloud document XML carries it.
namespace Lorvomex.Business.Cloud.Interfaces.DTO
{
    public class Kontrahent
    {
        public int Id { get; set; }

        public string Nazwa { get; set; }

        public string Nip { get; set; }

        public string Ulica { get; set; }

        public string Dom { get; set; }

        public string Lokal { get; set; }

        public string KodPocztowy { get; set; }

        public string Miejscowosc { get; set; }

        public Kraj Kraj { get; set; }
    }
}
