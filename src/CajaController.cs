using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using SistemaGestionAcademias.Models;
using System.Security.Claims;

namespace SistemaGestionAcademias.Controllers
{
    [Authorize]
    public partial class CajaController : Controller
    {
        // GET: Caja/Index
        public async Task<IActionResult> Index()
        {
            // 1. Verificar si la caja está abierta en la sesión actual
            var cajaAbierta = HttpContext.Session.GetInt32("CajaAbiertaId");

            // 2. Si hay una caja abierta, cargamos sus movimientos
            if (cajaAbierta != null)
            {
                // The session holds only the id. The row is reloaded on each request because it
                // may have been closed or deleted from another session.
                var caja = await _context.CajasDiarias
                    .Include(c => c.UsuarioApertura) // Para saber quién la abrió (ideal)
                    .FirstOrDefaultAsync(c => c.Id == cajaAbierta);

                // Si la caja fue cerrada o borrada, limpiamos la sesión
                if (caja == null || caja.EstaCerrada)
                {
                    // Dropping the stale id stops later requests from looking it up again.
                    HttpContext.Session.Remove("CajaAbiertaId");
                    return View("AbrirCaja");
                }

                // Cargar los movimientos de esta caja
                var movimientos = await _context.Pagos
                    .Where(p => p.CajaDiariaId == caja.Id)
                    .Include(p => p.ConceptoPago)
                    .OrderByDescending(p => p.FechaPago)
                    .ToListAsync();

                ViewBag.Movimientos = movimientos;
                
                // Expenses are stored with a negative Monto, so this is a net figure across all
                // payment methods. For example, receipts of 500 and an expense of -100 give 400.
                // MontoInicialCaja is not included.
                ViewBag.TotalMovimientos = movimientos.Sum(m => m.Monto); 

                return View("GestionarCaja", caja);
            }

            // 3. Si no hay caja abierta, mostramos el formulario de apertura
            return View("AbrirCaja"); 
        }

        // POST: Caja/Abrir
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Abrir(CajaDiaria caja)
        {
            // This is the logged-in user's id. Like the fields below, it is set on the server, so
            // a posted form cannot open a box that is already closed, backdated or assigned to
            // another user.
            var usuarioId = User.FindFirstValue(ClaimTypes.NameIdentifier);

            caja.UsuarioAperturaId = usuarioId;
            caja.FechaApertura = DateTime.Now;
            caja.EstaCerrada = false;

            _context.Add(caja);
            // The key is read after the save, once the database has assigned it. Storing it in the
            // session before this point would store the default id.
            await _context.SaveChangesAsync();

            // Guardamos el ID en la sesión
            HttpContext.Session.SetInt32("CajaAbiertaId", caja.Id);

            return RedirectToAction(nameof(Index));
        }

        // POST: Caja/RegistrarGasto (Para gastos rápidos desde la caja)
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> RegistrarGasto(string descripcion, decimal monto)
        {
            var cajaAbiertaId = HttpContext.Session.GetInt32("CajaAbiertaId");
            // Without an open box in the session, nothing is recorded.
            if (cajaAbiertaId == null) return RedirectToAction(nameof(Index));

            // Necesitamos saber qué caja está asociada a esta apertura para guardar el gasto
            var caja = await _context.CajasDiarias.FindAsync(cajaAbiertaId);
            // The row is checked again in the database because the session can still hold the id
            // of a box that was closed elsewhere.
            if (caja == null || caja.EstaCerrada) return RedirectToAction(nameof(Index));

            // Crear el Egreso
            var gasto = new Pago
            {
                CajaDiariaId = caja.Id, // Vinculamos el gasto a ESTA caja
                ConceptoPagoId = _context.ConceptosPago.First().Id, // Usamos el primer concepto disponible (Sistema)
                Monto = -monto, // NEGATIVO porque es salida de efectivo
                MetodoPago = "Efectivo",
                FechaPago = DateTime.Now,
                UsuarioCobroId = User.FindFirstValue(ClaimTypes.NameIdentifier),
                PersonaId = null // Gasto general sin persona asociada
            };

            // The expense is stored as a Pago with a negated amount and cash method. Cerrar relies
            // on that sign to separate outflow from income. First() throws if no ConceptoPago row
            // exists.
            _context.Pagos.Add(gasto);
            await _context.SaveChangesAsync();

            return RedirectToAction(nameof(Index));
        }


        // GET: Caja/Cerrar (Pantalla de Arqueo)
        public async Task<IActionResult> Cerrar(int id)
        {
            // 1. Buscamos la caja
            var caja = await _context.CajasDiarias
                .Include(c => c.Pagos)
                .FirstOrDefaultAsync(c => c.Id == id);

            // This method only computes the figures and writes nothing. It accepts any id,
            // including boxes that are already closed or not in this session.
            if (caja == null) return NotFound();

            // 2. Solo pagos EN EFECTIVO 
            decimal totalCobrado = caja.Pagos.Where(s => s.MetodoPago == "Efectivo" && s.Monto > 0).Sum(s => s.Monto);
            
            // 3. Calcular cuánto se ha gastado en esta caja
            decimal totalGastado = caja.Pagos.Where(s => s.MetodoPago == "Efectivo" && s.Monto < 0).Sum(s => -s.Monto);

            // El sistema calcula cuánto debería haber en la caja
            decimal totalSistema = caja.MontoInicialCaja + totalCobrado - totalGastado;

            // Only cash rows count. For example, an opening of 1000, cash receipts of 500 and a
            // cash expense of -200 give 1000 + 500 - 200 = 1300. Rows with Monto 0 fall in neither
            // sum.
            ViewBag.TotalEfectivoSistema = totalSistema;
            return View(caja);
        }

        // POST: Caja/ConfirmarCierre
        [HttpPost]
        [ValidateAntiForgeryToken]
        // Recibimos los datos del formulario directamente en los parámetros
        public async Task<IActionResult> ConfirmarCierre(int id, decimal MontoFinalReal, string Observaciones)
        {
            // 1. Buscamos la caja en la BD para actualizarla
            var cajaDb = await _context.CajasDiarias.FindAsync(id);

            if (cajaDb == null) return NotFound();
            // An already closed box is left untouched, so a second post cannot overwrite the
            // recorded closing figures.
            if (cajaDb.EstaCerrada) return RedirectToAction(nameof(Index));

            // 2. Asignamos los valores que llegaron del formulario
            cajaDb.MontoFinalReal = MontoFinalReal;
            cajaDb.Observaciones = Observaciones;

            // 3. Marcamos la caja como cerrada
            cajaDb.EstaCerrada = true;
            // The closing user is recorded separately and may differ from the user who opened the
            // box.
            cajaDb.FechaCierre = DateTime.Now; // Importante para auditoría
            cajaDb.UsuarioCierreId = User.FindFirstValue(ClaimTypes.NameIdentifier);

            // 4. Guardamos cambios en BD
            _context.Update(cajaDb);
            // The session key is removed only after a successful save. The current user's key is
            // cleared even when it pointed to a different box.
            await _context.SaveChangesAsync();

            // 5. Limpiamos la sesión para que no pueda seguir anotando cosas en esta caja cerrada
            HttpContext.Session.Remove("CajaAbiertaId");

            return RedirectToAction(nameof(Index));
        }
    }
}
