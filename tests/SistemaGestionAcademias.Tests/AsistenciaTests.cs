/*
 * Checks the attendance flow from start to end. An activity found through the calendar feed leads
 * to a sheet listing people, and posting that sheet saves presence per person and shows the result
 * list. An unknown activity id returns 404.
 */
using System.Net;
using System.Text.RegularExpressions;
using SistemaGestionAcademias.Models;

namespace SistemaGestionAcademias.Tests
{
    public class AsistenciaTests
    {
        [Fact]
        public async Task TomaDesdeElCalendarioGuardaYLista()
        {
            using var app = new App();
            // Base nueva: la actividad 1, Ana 1 y Beto 2
            app.Db(db => db.Add(new Actividad { FechaInicio = DateTime.Today, Frecuencia = "Unico", Estado = "Activa", Personas = new Persona { Nombre = "Ana", Sigla = "AP", Tipo = "Clase" } }));
            app.Db(db => db.Add(new Persona { Nombre = "Beto", Sigla = "BB", Tipo = "Clase" }));
            var cliente = await app.Entrar();
            // Takes the first url in the calendar JSON; with one single-date activity today, there
            // is only that event.
            var url = Regex.Match(await cliente.GetStringAsync("/Home/ObtenerEventosCalendario"), "\"url\":\"([^\"]+)").Groups[1].Value;

            var planilla = await cliente.GetStringAsync(url);
            // Both people must appear, Ana before Beto, even though only Ana is tied to the
            // activity.
            Assert.Matches("Ana(.|\n)*Beto", planilla);

            // Posts with the sheet page's token to Guardar, marking person 1 present and person 2
            // absent.
            var lista = await cliente.Enviar(url, new()
            {
                ["ActividadId"] = "1",
                ["Filas[0].PersonaId"] = "1", ["Filas[0].Presente"] = "true",
                ["Filas[1].PersonaId"] = "2", ["Filas[1].Presente"] = "false"
            }, "/Asistencia/Guardar");

            var html = await lista.Content.ReadAsStringAsync();
            Assert.Contains("<td>Ana</td><td>Presente</td>", html);
            Assert.Contains("<td>Beto</td><td>Ausente</td>", html);
            Assert.Equal(HttpStatusCode.NotFound, (await cliente.GetAsync("/Asistencia/Tomar?actividadId=99")).StatusCode);
        }
    }
}
