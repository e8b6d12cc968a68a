// Stand-in for the program's cloud interfaces (Lorvomex.Business.Cloud.Interfaces.DTO): the
// country of a contractor in the cloud document XML.
namespace Lorvomex.Business.Cloud.Interfaces.DTO
{
    public class Kraj
    {
        public string Nazwa { get; set; }
    }
}
