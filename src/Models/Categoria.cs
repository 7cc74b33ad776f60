/*
 * A category with a name, an optional description and an on/off flag.
 */
namespace SistemaGestionAcademias.Models
{
    public class Categoria
    {
        public int Id { get; set; }
        public string Nombre { get; set; } = "";
        public string? Descripcion { get; set; }
        public bool Estado { get; set; }
    }
}
