/*
 * A named payment concept that each Pago references by id.
 */
namespace SistemaGestionAcademias.Models
{
    public class ConceptoPago
    {
        public int Id { get; set; }
        public string Nombre { get; set; } = "";
    }
}
