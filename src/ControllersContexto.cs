/*
 * Gives four partial controllers the same constructor: each receives an ApplicationDbContext
 * through dependency injection and keeps it in a read-only field, so the controller's actions
 * share one context per request.
 */
using SistemaGestionAcademias.Data;

namespace SistemaGestionAcademias.Controllers
{
    public partial class CajaController
    {
        private readonly ApplicationDbContext _context;
        public CajaController(ApplicationDbContext context) => _context = context;
    }

    public partial class CategoriasController
    {
        private readonly ApplicationDbContext _context;
        public CategoriasController(ApplicationDbContext context) => _context = context;
    }

    public partial class ConfiguracionController
    {
        private readonly ApplicationDbContext _context;
        public ConfiguracionController(ApplicationDbContext context) => _context = context;
    }

    public partial class HomeController
    {
        private readonly ApplicationDbContext _context;
        public HomeController(ApplicationDbContext context) => _context = context;
    }
}
