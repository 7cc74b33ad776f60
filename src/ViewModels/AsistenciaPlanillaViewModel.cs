/*
 * Carries one activity's id and its attendance rows, bound from form fields named Filas[i].
 */
using SistemaGestionAcademias.Models;

namespace SistemaGestionAcademias.ViewModels
{
    public class AsistenciaPlanillaViewModel
    {
        public int ActividadId { get; set; }
        public List<Asistencia> Filas { get; set; } = new();
    }
}
