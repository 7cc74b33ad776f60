/*
 * Tests the home controller. Anonymous visitors to the root end on the login page, while the
 * privacy page opens for them. The dashboard counts debtors and lists only today's active
 * activities. The calendar feed places a single-date activity on its date and a weekly one on its
 * next matching weekday.
 */
using SistemaGestionAcademias.Models;

namespace SistemaGestionAcademias.Tests
{
    public class HomeTests
    {
        [Fact]
        public async Task AnonimoVaAlLoginYPrivacidadAbre()
        {
            using var app = new App();
            var cliente = app.CreateClient();

            Assert.Equal("/Identity/Account/Login", (await cliente.GetAsync("/")).Ruta());
            Assert.Equal("/Home/Privacy", (await cliente.GetAsync("/Home/Privacy")).Ruta());
        }

        [Fact]
        public async Task DashboardCuentaMorososYListaActividadesDeHoy()
        {
            using var app = new App();
            var hoy = DateTime.Today;
            app.Db(db =>
            {
                var moroso = new Persona { Nombre = "Moroso", Sigla = "HOY", Tipo = "Clase" };
                // Moroso's only payment is two months old, while Al día also paid today; the
                // expected count of 1 means a payment today keeps Al día off the debtor count.
                moroso.Pagos.Add(new Pago { ConceptoPagoId = 1, Monto = 50, FechaPago = hoy.AddMonths(-2) });
                var alDia = new Persona { Nombre = "Al día", Sigla = "SUS", Tipo = "Clase" };
                alDia.Pagos.Add(new Pago { ConceptoPagoId = 1, Monto = 50, FechaPago = hoy.AddMonths(-2) });
                alDia.Pagos.Add(new Pago { ConceptoPagoId = 1, Monto = 50, FechaPago = hoy });
                db.Add(new Actividad { FechaInicio = hoy, Estado = "Activa", Frecuencia = "Unico", Personas = moroso });
                // The suspended activity belongs to Al día, so SUS must not appear, while HOY from
                // the active one must.
                return db.Add(new Actividad { FechaInicio = hoy, Estado = "Suspendida", Frecuencia = "Unico", Personas = alDia });
            });

            var html = await (await app.Entrar()).GetStringAsync("/");

            Assert.Contains("<strong id=\"morosos\">1</strong>", html);
            Assert.Contains("HOY", html);
            Assert.DoesNotContain("SUS", html);
        }

        [Fact]
        public async Task CalendarioDaElUnicoEnSuFechaYElSemanalEnSuProximoDia()
        {
            using var app = new App();
            var hoy = DateTime.Today;
            app.Db(db =>
            {
                var persona = new Persona { Nombre = "Ana", Sigla = "AP", Tipo = "Clase" };
                // A single-date activity three days ahead, expected on that date at 18:00.
                db.Add(new Actividad { FechaInicio = hoy.AddDays(3), HorarioInicio = new(18, 0, 0), Frecuencia = "Unico", Estado = "Activa", Personas = persona });
                // Started three months ago on the weekday two days ahead, so the next occurrence
                // is today plus 2 at 20:00; for example, if today is Monday, DiaSemana is
                // Wednesday and the event starts Wednesday at 20:00.
                return db.Add(new Actividad { FechaInicio = hoy.AddMonths(-3), HorarioInicio = new(20, 0, 0), Frecuencia = "Semanal", DiaSemana = hoy.AddDays(2).DayOfWeek, Estado = "Activa", Personas = persona });
            });

            var json = await (await app.Entrar()).GetStringAsync("/Home/ObtenerEventosCalendario");

            // Each title joins the start time and the Sigla, and start joins the date with the
            // time of day.
            Assert.Contains($"\"title\":\"18:00 - AP\",\"start\":\"{hoy.AddDays(3):yyyy-MM-dd}T18:00:00\"", json);
            Assert.Contains($"\"title\":\"20:00 - AP\",\"start\":\"{hoy.AddDays(2):yyyy-MM-dd}T20:00:00\"", json);
        }
    }
}
