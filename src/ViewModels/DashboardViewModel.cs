/*
 * Holds the dashboard data: today's date text, a birthday flag, a list of closed cash sessions,
 * today's activities and the number of debtors.
 */
using SistemaGestionAcademias.Models;

namespace SistemaGestionAcademias.ViewModels
{
    public class DashboardViewModel
    {
        public string FechaHoy { get; set; } = "";
        public bool HayCumpleanosHoy { get; set; }
        public List<CajaDiaria> CajasCerradasSinRevisar { get; set; } = new();
        public List<Actividad> ActividadesDeHoy { get; set; } = new();
        public int TotalMorosos { get; set; }
    }
}
