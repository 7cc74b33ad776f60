/*
 * Runs the daily cash session through the web interface. It opens with 100, records an expense of
 * 30, reads the expected 70 on the closing page and closes from a second admin login with a
 * counted amount. It then checks that an expense posted afterwards is not stored. A second test
 * checks that an expense with no open session stores nothing.
 */
namespace SistemaGestionAcademias.Tests
{
    public class CajaTests
    {
        [Fact]
        public async Task AbreGastaCuentaYCierraLaCaja()
        {
            using var app = new App();
            var cliente = await app.Entrar();

            await cliente.Enviar("/Caja", new() { ["MontoInicialCaja"] = "100" }, "/Caja/Abrir");
            await cliente.Enviar("/Caja", new() { ["descripcion"] = "Agua", ["monto"] = "30" }, "/Caja/RegistrarGasto");
            var id = app.Db(db => db.CajasDiarias.Single().Id);
            // The 100 opening amount minus the 30 expense gives the 70 the page is expected to
            // show.
            Assert.Contains("<strong id=\"sistema\">70", await cliente.GetStringAsync($"/Caja/Cerrar/{id}"));

            // La cierra otra sesión: la de la apertura ya no le anota gastos
            var respuesta = await (await app.Entrar()).Enviar($"/Caja/Cerrar/{id}", new() { ["id"] = $"{id}", ["MontoFinalReal"] = "68.5" }, "/Caja/ConfirmarCierre");
            await cliente.Enviar($"/Caja/Cerrar/{id}", new() { ["descripcion"] = "Agua", ["monto"] = "30" }, "/Caja/RegistrarGasto");

            var caja = app.Db(db => db.CajasDiarias.Single());
            Assert.True(caja.EstaCerrada);
            Assert.Equal(68.5m, caja.MontoFinalReal);
            // Only the first expense is stored; the one sent after closing adds no Pago.
            Assert.Equal(1, app.Db(db => db.Pagos.Count()));
            // Both logins belong to the same admin, so the opening and closing user ids match.
            Assert.Equal(caja.UsuarioAperturaId, caja.UsuarioCierreId);
            Assert.Contains("Abrir caja", await respuesta.Content.ReadAsStringAsync());
            // The home page is expected to show the counted 68.5.
            Assert.Contains(": 68.5</li>", await cliente.GetStringAsync("/"));
        }

        [Fact]
        public async Task GastoSinCajaAbiertaNoRegistraNada()
        {
            using var app = new App();

            await (await app.Entrar()).Enviar("/Caja", new() { ["descripcion"] = "Agua", ["monto"] = "30" }, "/Caja/RegistrarGasto");

            Assert.Equal(0, app.Db(db => db.Pagos.Count()));
        }
    }
}
