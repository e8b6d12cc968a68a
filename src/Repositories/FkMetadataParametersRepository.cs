/*
 * Fixed metadata parameter that limits contractor shortcuts to 40 characters.
 */
using PrilaDex.Common.Metadata.API.Repositories;

namespace PrilaDex.FK.Api.DAL.Repositories
{
    public class FkMetadataParametersRepository : IParametersRepository
    {
        public int MaxContractorShortcutLength()
        {
            return 40;
        }
    }
}
