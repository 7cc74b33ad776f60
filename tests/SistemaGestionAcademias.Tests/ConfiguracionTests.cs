/*
 * Tests the settings page. After a visit, a configuration row named "Mi Empresa" exists, and a
 * multipart post with a new name, colour and logo file updates that row and the layout. The stored
 * logo path then serves back the same bytes. A second test checks that an empty name is refused
 * with the row unchanged, and that a user without the admin role is denied.
 */
namespace SistemaGestionAcademias.Tests
{
    public class ConfiguracionTests
    {
        [Fact]
        public async Task GuardaNombreYLogoQueSeMuestranEnElLayout()
        {
            using var app = new App();
            var cliente = await app.Entrar();
            var html = await cliente.GetStringAsync("/Configuracion");
            // Neither the context seed nor startup adds this row, so it is read only after the
            // GET.
            var id = app.Db(db => db.Configuracion.Single(c => c.NombreInstituto == "Mi Empresa").Id);

            // Built as multipart by hand because Enviar sends URL-encoded fields, which cannot
            // carry a file; the token comes from the page fetched above.
            var respuesta = await cliente.PostAsync("/Configuracion/Guardar", new MultipartFormDataContent
            {
                { new StringContent(Formularios.Token(html)), "__RequestVerificationToken" },
                { new StringContent($"{id}"), "Id" },
                { new StringContent("Academia Sur"), "NombreInstituto" },
                { new StringContent("#ff0000"), "ColorPrimario" },
                { new ByteArrayContent(new byte[] { 1, 2, 3 }), "logo", "logo.png" }
            });

            var config = app.Db(db => db.Configuracion.Single());
            Assert.Equal("Academia Sur", config.NombreInstituto);
            Assert.Contains("<strong>Academia Sur</strong>", await respuesta.Content.ReadAsStringAsync());
            // LogoPath is a URL path served from the test's wwwroot, so fetching it returns the
            // uploaded bytes 1, 2, 3.
            Assert.Equal(new byte[] { 1, 2, 3 }, await cliente.GetByteArrayAsync(config.LogoPath));
        }

        [Fact]
        public async Task NoGuardaSinNombreNiSinRolAdmin()
        {
            using var app = new App();
            var cliente = await app.Entrar();
            await cliente.GetAsync("/Configuracion");
            var id = app.Db(db => db.Configuracion.Single().Id);

            var respuesta = await cliente.Enviar("/Configuracion", new() { ["Id"] = $"{id}", ["NombreInstituto"] = "", ["ColorPrimario"] = "#ff0000" }, "/Configuracion/Guardar");

            Assert.Contains("The NombreInstituto field is required.", await respuesta.Content.ReadAsStringAsync());
            Assert.Equal("Mi Empresa", app.Db(db => db.Configuracion.Single().NombreInstituto));
            // A logged-in user without the Admin role ends on AccessDenied.
            Assert.Equal("/Identity/Account/AccessDenied", (await (await app.EntrarSinRol()).GetAsync("/Configuracion")).Ruta());
        }
    }
}
