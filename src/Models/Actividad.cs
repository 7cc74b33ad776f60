/*
 * A scheduled activity with a start date, a time window, a text frequency with an optional
 * weekday, a text state, an attendance-closed flag and one Persona.
 */
namespace SistemaGestionAcademias.Models
{
    public class Actividad
    {
        public int Id { get; set; }
        public DateTime FechaInicio { get; set; }
        public TimeSpan HorarioInicio { get; set; }
        public TimeSpan HorarioFin { get; set; }
        public string Frecuencia { get; set; } = "";
        public DayOfWeek? DiaSemana { get; set; }
        public string Estado { get; set; } = "";
        public bool AsistenciasCerradas { get; set; }
        public Persona Personas { get; set; } = null!;
    }
}
