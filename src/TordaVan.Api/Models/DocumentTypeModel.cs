/*
 * Holds a document type's id and name with an optional UserId.
 */
using System.ComponentModel.DataAnnotations;

namespace TordaVan.Api.Models
{
    public class DocumentTypeModel
    {

        public int DocumentTypeId { get; set; }

        public string DocumentTypeName { get; set; }
        public int? UserId { get; set; }

    }
}
