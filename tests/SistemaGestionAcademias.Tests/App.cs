/*
 * Test support that starts the real application in memory on a fresh temporary SQLite file. It
 * gives direct database access and signs HTTP clients in either as the configured admin or as a
 * newly registered user with no role. Form posts go through an extension that first fetches a page
 * to copy its antiforgery token, so each post carries the token that page issued.
 */
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using SistemaGestionAcademias.Data;

namespace SistemaGestionAcademias.Tests
{
    // La aplicación tal como arranca, sobre un archivo SQLite nuevo
    public class App : WebApplicationFactory<Program>
    {
        /// <summary>
        /// Each App instance gets its own new temp file, so tests never share rows, and the startup
        /// EnsureCreated builds the schema in it.
        /// </summary>
        protected override void ConfigureWebHost(IWebHostBuilder builder) =>
            builder.UseSetting("ConnectionStrings:DefaultConnection", "Data Source=" + Path.GetTempFileName())
                // Como al arrancar en src/: el logo se guarda y se sirve bajo wwwroot de la carpeta de trabajo
                .UseWebRoot(Directory.CreateDirectory("wwwroot").FullName);

        /// <summary>
        /// Runs the callback in its own scope and context and then saves, so one helper both reads
        /// and inserts; for example, app.Db(db =&gt; db.Add(x)) returns the EntityEntry, whose Id
        /// is filled in once the save has run.
        /// </summary>
        public T Db<T>(Func<ApplicationDbContext, T> accion)
        {
            using var scope = Services.CreateScope();
            var db = scope.ServiceProvider.GetRequiredService<ApplicationDbContext>();
            var resultado = accion(db);
            db.SaveChanges();
            return resultado;
        }

        public async Task<HttpClient> Entrar()
        {
            // CreateClient keeps cookies and follows redirects, so the login cookie set here rides
            // along on every later request.
            var cliente = CreateClient();
            // Reads the same Admin:Email and Admin:Password settings that startup used to create
            // the admin.
            var config = Services.GetRequiredService<IConfiguration>();
            await cliente.Enviar("/Identity/Account/Login", new() { ["Input.Email"] = config["Admin:Email"]!, ["Input.Password"] = config["Admin:Password"]! });
            return cliente;
        }

        public async Task<HttpClient> EntrarSinRol()
        {
            var cliente = CreateClient();
            // Registration signs this user in and gives no role, which is what the access-denied
            // checks need.
            await cliente.Enviar("/Identity/Account/Register", new() { ["Input.Email"] = "u@a.local", ["Input.Password"] = "Usuario1!", ["Input.ConfirmPassword"] = "Usuario1!" });
            return cliente;
        }
    }

    public static class Formularios
    {
        /// <summary>
        /// Takes the value of the first hidden token input found in the HTML.
        /// </summary>
        public static string Token(string html) =>
            Regex.Match(html, "__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)").Groups[1].Value;

        // Envía los campos a la acción con el token antiforgery de la página
        public static async Task<HttpResponseMessage> Enviar(this HttpClient cliente, string pagina, Dictionary<string, string> campos, string? accion = null)
        {
            // The token comes from the GET page, and the POST goes to accion when one is given, so
            // a form shown on one page can target another action.
            campos["__RequestVerificationToken"] = Token(await cliente.GetStringAsync(pagina));
            return await cliente.PostAsync(accion ?? pagina, new FormUrlEncodedContent(campos));
        }

        /// <summary>
        /// After redirects the request message is the last one sent, so this gives the final path;
        /// for example, an anonymous GET of / yields /Identity/Account/Login.
        /// </summary>
        public static string Ruta(this HttpResponseMessage respuesta) => respuesta.RequestMessage!.RequestUri!.AbsolutePath;
    }
}
