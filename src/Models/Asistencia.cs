/*
 * Records whether one Persona attended one Actividad on a date, linked by foreign-key ids with
 * optional navigations.
 */
namespace SistemaGestionAcademias.Models
{
    public class Asistencia
    {
        public int Id { get; set; }
        public int ActividadId { get; set; }
        public Actividad? Actividad { get; set; }
        public int PersonaId { get; set; }
        public Persona? Persona { get; set; }
        public DateTime Fecha { get; set; }
        public bool Presente { get; set; }
    }
}
