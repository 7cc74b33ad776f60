/*
 * Covers category management through the site: creating, editing, listing and toggling the state
 * flag. It checks that an empty name is rejected with the validation message and no row saved. It
 * also checks that only the admin role can delete, with forms posted using the tokens from the
 * pages that render them.
 */
using SistemaGestionAcademias.Models;

namespace SistemaGestionAcademias.Tests
{
    public class CategoriasTests
    {
        [Fact]
        public async Task CreaEditaListaYAlternaEstado()
        {
            using var app = new App();
            var cliente = await app.Entrar();

            await cliente.Enviar("/Categorias/Create", new() { ["Nombre"] = "Danza", ["Estado"] = "true" });
            var id = app.Db(db => db.Categorias.Single().Id);
            await cliente.Enviar($"/Categorias/Edit/{id}", new() { ["Nombre"] = "Tango", ["Estado"] = "true" });
            Assert.Contains("Tango", await cliente.GetStringAsync("/Categorias"));

            // Each ToggleStatus post flips Estado, so true becomes false and the second post
            // brings it back.
            await cliente.Enviar("/Categorias", new(), $"/Categorias/ToggleStatus/{id}");
            Assert.False(app.Db(db => db.Categorias.Single().Estado));
            await cliente.Enviar("/Categorias", new(), $"/Categorias/ToggleStatus/{id}");
            Assert.True(app.Db(db => db.Categorias.Single().Estado));
        }

        [Fact]
        public async Task SinNombreNoGuardaYVuelveAlFormulario()
        {
            using var app = new App();

            var respuesta = await (await app.Entrar()).Enviar("/Categorias/Create", new() { ["Nombre"] = "" });

            Assert.Contains("The Nombre field is required.", await respuesta.Content.ReadAsStringAsync());
            Assert.Equal(0, app.Db(db => db.Categorias.Count()));
        }

        [Fact]
        public async Task SoloElAdminElimina()
        {
            using var app = new App();
            // Inserted directly with the default Estado of false; the Id is read after Db saves.
            var id = app.Db(db => db.Add(new Categoria { Nombre = "Yoga" })).Entity.Id;
            var usuario = await app.EntrarSinRol();

            // A GET of the delete page redirects a user without the role to AccessDenied, and Ruta
            // reads that final path.
            Assert.Equal("/Identity/Account/AccessDenied", (await usuario.GetAsync($"/Categorias/Delete/{id}")).Ruta());
            // The POST is refused as well, so the count stays at 1 until the admin deletes.
            await usuario.Enviar("/Categorias", new(), $"/Categorias/Delete/{id}");
            Assert.Equal(1, app.Db(db => db.Categorias.Count()));

            await (await app.Entrar()).Enviar($"/Categorias/Delete/{id}", new());
            Assert.Equal(0, app.Db(db => db.Categorias.Count()));
        }
    }
}
