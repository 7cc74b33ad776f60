/*
 * Serves the signed-in user's home page: a dashboard read directly from the database and a JSON
 * feed of upcoming activity sessions for a calendar. Each event's url opens the attendance sheet
 * for its activity. Privacy is the only action open to anonymous users.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using SistemaGestionAcademias.ViewModels;

namespace SistemaGestionAcademias.Controllers
{
    [Authorize]
    public partial class HomeController : Controller
    {
        public async Task<IActionResult> Index()
        {
            // Today at midnight, so date comparisons below ignore the time of day.
            var hoy = DateTime.Today;

            // The queries run one after another on the same context. CajasCerradasSinRevisar takes
            // at most five closed registers with a final amount and no ordering. TotalMorosos
            // counts people with a positive payment before today and none in the current calendar
            // month. For example, someone who last paid in the previous month is counted, while
            // someone who paid on the 3rd of this month is not.
            var dashboard = new DashboardViewModel
            {
                FechaHoy = DateTime.Now.ToString("D"),
                
                // 1. Cumpleaños Hoy (Lógica de Mes y Día)
                HayCumpleanosHoy = false, // No hay fecha de nacimiento en Personas

                // 2. Cajas Cerradas (Auditoría pendiente)
                CajasCerradasSinRevisar = await _context.CajasDiarias
                    .Where(c => c.EstaCerrada && c.MontoFinalReal != null)
                    .Take(5).ToListAsync(),

                // 3. Actividades de Hoy
                ActividadesDeHoy = await _context.Actividades
                    .Where(a => a.FechaInicio.Date == hoy 
                                && !a.AsistenciasCerradas 
                                && a.Estado == "Activa")
                    .Include(a => a.Personas)
                    .ToListAsync(),

                // 4. Total de Morosos (Contador rápido)
                TotalMorosos = await _context.Personas
                    .Where(p => p.Pagos.Any(pa => 
                        pa.FechaPago.Date < hoy && 
                        pa.Monto > 0)
                        && !p.Pagos.Any(pa => 
                            pa.FechaPago.Month == hoy.Month && 
                            pa.FechaPago.Year == hoy.Year && 
                            pa.Monto > 0))
                    .CountAsync()
            };

            return View(dashboard);
        }

        // GET: /Home/ObtenerEventosCalendario
        // Este método devuelve JSON puro, no una Vista HTML
        [HttpGet]
        public async Task<JsonResult> ObtenerEventosCalendario()
        {
            var hoy = DateTime.Today;
            // The query keeps activities that started in the last two months or are weekly, and
            // that start no later than 21 days from today.
            var hace2Meses = hoy.AddMonths(-2);

            var actividades = await _context.Actividades
                .Where(a => (a.FechaInicio >= hace2Meses || a.Frecuencia == "Semanal") && a.FechaInicio <= hoy.AddDays(21)) 
                .Include(a => a.Personas)
                .ToListAsync();

            var eventos = new List<object>();

            foreach (var act in actividades)
            {
                DateTime? fechaAMostrar = null;

                // Buscamos la próxima sesión válida
                if (act.Frecuencia == "Semanal" && act.DiaSemana.HasValue)
                {
                    var targetDay = act.DiaSemana.Value;
                    // Scans today and the next 20 days for the activity's weekday. A weekly match
                    // always turns up within the first seven. For example, if today is Wednesday
                    // and DiaSemana is Friday, the loop stops at i = 2; if DiaSemana is today, it
                    // stops at i = 0.
                    for (int i = 0; i < 21; i++) {
                        var d = hoy.AddDays(i);
                        if (d.DayOfWeek == targetDay) { fechaAMostrar = d; break; }
                    }
                }
                else if (act.Frecuencia == "Unico")
                {
                    // A one-off activity keeps its own start date, which may fall up to two months
                    // in the past. Any other Frecuencia, or a weekly activity without DiaSemana,
                    // gets no date and is skipped.
                    if (!act.AsistenciasCerradas) fechaAMostrar = act.FechaInicio;
                }

                // Closed activities never appear, even weekly ones that matched a day.
                if (fechaAMostrar.HasValue && !act.AsistenciasCerradas)
                {
                    // start and end join the chosen date with the time's default text, for example
                    // "T18:30:00". Activities whose Personas Tipo is "Torneo" get a different
                    // color from the rest.
                    eventos.Add(new {
                        title = $"{act.HorarioInicio:hh\\:mm} - {act.Personas.Sigla}",
                        start = fechaAMostrar.Value.ToString("yyyy-MM-dd") + "T" + act.HorarioInicio.ToString(),
                        end = fechaAMostrar.Value.ToString("yyyy-MM-dd") + "T" + act.HorarioFin.ToString(),
                        color = (act.Personas.Tipo == "Torneo") ? "#d63384" : "#198754",
                        url = Url.Action("Tomar", "Asistencia", new { actividadId = act.Id })
                    });
                }
            }
            return Json(eventos);
        }

        // GET: /Home/Privacy
        [AllowAnonymous]
        public IActionResult Privacy()
        {
            return View();
        }

        /// <summary>
        /// Error pages are neither cached nor stored, so every error is rendered fresh.
        /// </summary>
        [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
        public IActionResult Error()
        {
            return View();
        }
    }
}
