/*
 * Defines the Entity Framework Core context that joins the ASP.NET Core Identity tables (users,
 * roles, logins) with the academy's own tables, one DbSet per model, and seeds one payment concept
 * row.
 */
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using SistemaGestionAcademias.Models;

namespace SistemaGestionAcademias.Data
{
    public class ApplicationDbContext : IdentityDbContext
    {
        public ApplicationDbContext(DbContextOptions<ApplicationDbContext> options) : base(options) { }

        /// <summary>
        /// Each set is an expression-bodied property that calls Set&lt;T&gt;(), so it has no setter
        /// and never returns null.
        /// </summary>
        public DbSet<Categoria> Categorias => Set<Categoria>();
        public DbSet<Configuracion> Configuracion => Set<Configuracion>();
        public DbSet<ConceptoPago> ConceptosPago => Set<ConceptoPago>();
        public DbSet<Persona> Personas => Set<Persona>();
        public DbSet<Pago> Pagos => Set<Pago>();
        public DbSet<CajaDiaria> CajasDiarias => Set<CajaDiaria>();
        public DbSet<Actividad> Actividades => Set<Actividad>();
        public DbSet<Asistencia> Asistencias => Set<Asistencia>();

        protected override void OnModelCreating(ModelBuilder builder)
        {
            // The base call must come first, because it maps the Identity entities that the seed
            // below sits beside.
            base.OnModelCreating(builder);
            // Seeds ConceptoPago Id 1, which every Pago built in the tests points to through
            // ConceptoPagoId = 1.
            builder.Entity<ConceptoPago>().HasData(new ConceptoPago { Id = 1, Nombre = "Sistema" });
        }
    }
}
