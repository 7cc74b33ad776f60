using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using SistemaGestionAcademias.ViewModels;

namespace SistemaGestionAcademias.Controllers
{
    [Authorize] // Solo usuarios logueados pueden acceder
    public class AsistenciaController : Controller
    {
        public async Task<IActionResult> Index(int actividadId)
        {
            return View();
        }

        [HttpGet]
        public async Task<IActionResult> Tomar(int sesionId)
        {
            return View();
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Guardar(AsistenciaPlanillaViewModel modelo)
        {
            return RedirectToAction(nameof(Index), new { actividadId = modelo.ActividadId });
        }
    }
}
