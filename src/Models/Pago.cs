/*
 * One payment or expense amount with its concept, method and date; the session, collecting user
 * and person links are all optional.
 */
namespace SistemaGestionAcademias.Models
{
    public class Pago
    {
        public int Id { get; set; }
        public int? CajaDiariaId { get; set; }
        public int ConceptoPagoId { get; set; }
        public ConceptoPago? ConceptoPago { get; set; }
        public decimal Monto { get; set; }
        public string MetodoPago { get; set; } = "";
        public DateTime FechaPago { get; set; }
        public string? UsuarioCobroId { get; set; }
        public int? PersonaId { get; set; }
    }
}
