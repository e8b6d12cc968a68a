// Stand-in for the program's common definitions (Lorvomex.Common.Defs): the result of a call to
// the common documents service.
namespace Lorvomex.Common.Defs
{
    /// <summary>
    /// Result of a call to the common documents service.
    /// </summary>
    public interface IResult
    {
    }
}
