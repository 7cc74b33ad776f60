using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using SistemaGestionAcademias.Models;

namespace SistemaGestionAcademias.Controllers
{
    [Authorize(Roles = "Admin")] // Solo el admin puede entrar
    public partial class ConfiguracionController : Controller
    {
        // INDEX: Cargar los datos actuales
        public async Task<IActionResult> Index()
        {
            // A single configuration row is expected. With no ordering, whichever row the database
            // returns first is used.
            var config = await _context.Configuracion.FirstOrDefaultAsync();
            
            // Si no existe (es la primera vez que se instala el sistema), creamos una por defecto
            if (config == null)
            {
                // On the first visit, defaults are inserted so the view always receives a saved
                // row with an Id that Guardar can update.
                config = new Configuracion { 
                    NombreInstituto = "Mi Empresa", 
                    ColorPrimario = "#0d6efd" 
                };
                _context.Add(config);
                await _context.SaveChangesAsync();
            }
            return View(config);
        }

        // POST: Guardar los cambios
        [HttpPost]
        [ValidateAntiForgeryToken]
        public async Task<IActionResult> Guardar(Configuracion modelo, IFormFile? logo)
        {
            if (ModelState.IsValid)
            {
                // 1. Manejo del Logo 
                if (logo != null && logo.Length > 0)
                {
                    // Creamos una carpeta para guardar el archivo si no existe
                    var carpetaUploads = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot/images");
                    // CreateDirectory does nothing if the folder already exists.
                    Directory.CreateDirectory(carpetaUploads);

                    // Archivo con GUID para que el nombre sea único y no se sobrescriban logos viejos
                    var nombreArchivo = Guid.NewGuid().ToString() + Path.GetExtension(logo.FileName);
                    // Only the extension of the client's file name is kept. The rest of the name
                    // is replaced by the GUID.
                    var rutaCompleta = Path.Combine(carpetaUploads, nombreArchivo);

                    // Guardamos el archivo físico en el servidor/disco duro
                    using (var filestream = new FileStream(rutaCompleta, FileMode.Create))
                    {
                        // The file is written before the database save. If the save fails, the
                        // file stays on disk.
                        logo.CopyTo(filestream);
                    }

                    // Actualizamos la ruta en el modelo (guardamos en BD la ruta relativa)
                    modelo.LogoPath = "/images/" + nombreArchivo;
                }

                    // Without a new logo, LogoPath comes from the form as posted. Since Update
                    // writes every column, the form must send back Id and LogoPath.
                    _context.Update(modelo);
                    await _context.SaveChangesAsync();
                    TempData["MensajeExito"] = "¡Configuración y Roles actualizados exitosamente!";
                    return RedirectToAction(nameof(Index));
            }
            // On invalid input, the Index view is shown again with the posted values.
            return View(nameof(Index), modelo);
        }

    }
}
