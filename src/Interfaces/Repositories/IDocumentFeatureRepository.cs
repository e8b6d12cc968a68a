using System.Collections.Generic;
using PrilaDex.FK.Api.BusinessLayer.DTO;

namespace PrilaDex.FK.Api.Interfaces.Repositories
{
    /// <summary>
    /// Features of a document: read and create.
    /// </summary>
    public interface IDocumentFeatureRepository
    {
        IList<DocumentFeaturesDTO> ReadDocumentFeatures(DocumentDTO documentsDTO);

        void CreateDocumentFeature(DocumentFeaturesDTO documentFeature);
    }
}
