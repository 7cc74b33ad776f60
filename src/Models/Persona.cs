/*
 * A person with a name, a short code and a type.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace SistemaGestionAcademias.Models
{
    public class Persona
    {
        public int Id { get; set; }
        public string Nombre { get; set; } = "";
        public string Sigla { get; set; } = "";
        public string Tipo { get; set; } = "";
        /// <summary>
        /// Maps the payments whose PersonaId points back to this person.
        /// </summary>
        [ForeignKey(nameof(Pago.PersonaId))]
        public List<Pago> Pagos { get; set; } = new();
    }
}
