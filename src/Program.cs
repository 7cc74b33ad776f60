/*
 * Configures and starts the web app. It registers an EF Core context on SQLite, Identity with
 * roles stored in that same context, MVC controllers, Razor Pages and session state. After the
 * build step, a scope makes sure the database, the Admin role and the configured admin account
 * exist, and that the account is in that role. Then the request pipeline is assembled and the app
 * runs.
 */
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using SistemaGestionAcademias.Data;

var builder = WebApplication.CreateBuilder(args);

builder.Services.AddDbContext<ApplicationDbContext>(options =>
    options.UseSqlite(builder.Configuration.GetConnectionString("DefaultConnection")));
// With confirmation turned off, a newly registered user is signed in at once, which the tests'
// role-less login depends on.
builder.Services.AddDefaultIdentity<IdentityUser>(options => options.SignIn.RequireConfirmedAccount = false)
    .AddRoles<IdentityRole>()
    .AddEntityFrameworkStores<ApplicationDbContext>();
builder.Services.AddControllersWithViews();
builder.Services.AddRazorPages();
builder.Services.AddSession();

var app = builder.Build();

// Crea la base y el administrador indicado en appsettings.json (Admin:Email, Admin:Password)
using (var scope = app.Services.CreateScope())
{
    // EnsureCreated builds the schema, seed row included, only when the database has no tables; it
    // applies no migrations.
    scope.ServiceProvider.GetRequiredService<ApplicationDbContext>().Database.EnsureCreated();
    var roles = scope.ServiceProvider.GetRequiredService<RoleManager<IdentityRole>>();
    if (!await roles.RoleExistsAsync("Admin")) await roles.CreateAsync(new IdentityRole("Admin"));

    var usuarios = scope.ServiceProvider.GetRequiredService<UserManager<IdentityUser>>();
    var email = app.Configuration["Admin:Email"]!;
    // The lookup by email keeps a restart from adding the admin twice.
    if (await usuarios.FindByEmailAsync(email) == null)
    {
        var admin = new IdentityUser { UserName = email, Email = email };
        await usuarios.CreateAsync(admin, app.Configuration["Admin:Password"]!);
        await usuarios.AddToRoleAsync(admin, "Admin");
    }
}

if (!app.Environment.IsDevelopment()) app.UseExceptionHandler("/Home/Error");
app.UseStaticFiles();
app.UseRouting();
// Authentication must run before authorization so that the user is known when access rules are
// checked.
app.UseAuthentication();
app.UseAuthorization();
app.UseSession();
app.MapDefaultControllerRoute();
app.MapRazorPages();

app.Run();
