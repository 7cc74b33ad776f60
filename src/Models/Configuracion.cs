/*
 * Holds the institute's display name, primary colour and the optional path of an uploaded logo.
 */
namespace SistemaGestionAcademias.Models
{
    public class Configuracion
    {
        public int Id { get; set; }
        public string NombreInstituto { get; set; } = "";
        public string ColorPrimario { get; set; } = "";
        public string? LogoPath { get; set; }
    }
}
