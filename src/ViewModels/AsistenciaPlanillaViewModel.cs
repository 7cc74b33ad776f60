namespace SistemaGestionAcademias.ViewModels
{
    public class AsistenciaPlanillaViewModel
    {
        public int ActividadId { get; set; }
    }
}
