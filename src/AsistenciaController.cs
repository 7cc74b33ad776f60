/*
 * Records attendance for one activity. Tomar builds an unmarked sheet with one row per person,
 * ordered by name, and the form posts it back to Guardar. Guardar stamps every row with the
 * activity id and today's date, inserts the rows, then redirects to Index, which lists that
 * activity's records with the newest first.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using SistemaGestionAcademias.Data;
using SistemaGestionAcademias.Models;
using SistemaGestionAcademias.ViewModels;

namespace SistemaGestionAcademias.Controllers
{
    [Authorize] // Solo usuarios logueados pueden acceder
    public class AsistenciaController : Controller
    {
        private readonly ApplicationDbContext _context;
        public AsistenciaController(ApplicationDbContext context) => _context = context;

        /// <summary>
        /// ViewBag.ActividadId is set even when the activity has no records, so the view still
        /// knows which activity the empty list belongs to.
        /// </summary>
        public async Task<IActionResult> Index(int actividadId)
        {
            ViewBag.ActividadId = actividadId;
            return View(await _context.Asistencias
                .Where(a => a.ActividadId == actividadId)
                .Include(a => a.Persona)
                .OrderByDescending(a => a.Fecha)
                .ToListAsync());
        }

        [HttpGet]
        public async Task<IActionResult> Tomar(int actividadId)
        {
            // Checks that the activity exists before loading every person, so an unknown id
            // returns 404 without building a sheet.
            if (!await _context.Actividades.AnyAsync(a => a.Id == actividadId)) return NotFound();

            // Una fila sin marcar por cada persona
            return View(new AsistenciaPlanillaViewModel
            {
                ActividadId = actividadId,
                Filas = await _context.Personas.OrderBy(p => p.Nombre)
                    .Select(p => new Asistencia { PersonaId = p.Id, Persona = p })
                    .ToListAsync()
            });
        }

        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Guardar(AsistenciaPlanillaViewModel modelo)
        {
            // The posted rows only carry person data and marks. The activity and the date are set
            // here on the server, so a day's sheet always uses the server's current date.
            foreach (var fila in modelo.Filas)
            {
                fila.ActividadId = modelo.ActividadId;
                fila.Fecha = DateTime.Today;
            }
            _context.AddRange(modelo.Filas);
            await _context.SaveChangesAsync();
            // Redirects back to the same activity's list, so the rows just inserted appear at the
            // top.
            return RedirectToAction(nameof(Index), new { actividadId = modelo.ActividadId });
        }
    }
}
