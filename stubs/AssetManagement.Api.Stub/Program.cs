// Stand-in for the platform's back-end server: the HTTP API and live-update hub the client portal
// calls, answered from the in-memory state seeded from seed.json. It also serves the device
// stand-ins (stubs/devices) and answers for them (Devices.cs).
using AssetManagement.Api.Stub;
using Microsoft.Extensions.FileProviders;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddSingleton(new StubState(Path.Combine(builder.Environment.ContentRootPath, "seed.json"), builder.Configuration["ClientKeySource"]));
builder.Services.AddSingleton<Tokens>();
builder.Services.AddSignalR();
builder.Services.AddCors(o => o.AddDefaultPolicy(p => p.WithOrigins(builder.Configuration["ClientOrigin"]).AllowAnyHeader().AllowAnyMethod().AllowCredentials()));

var app = builder.Build();
app.UseCors();
app.UseStaticFiles(new StaticFileOptions
{
    FileProvider = new PhysicalFileProvider(Path.GetFullPath(Path.Combine(builder.Environment.ContentRootPath, "..", "devices"))),
    RequestPath = "/devices"
});

// Every /api/ route but the sign-in, registration and password-reset ones needs a bearer token
// this server issued; the user it names is kept for the endpoints.
string[] anonymous = { "/api/v2/authenticate/login", "/api/v2/authenticate/login-two-factor", "/api/v2/authenticate/login-reset-two-factor", "/api/v2/authenticate/refresh-token",
    "/api/v2/authenticate/reset-two-factor-request", "/api/authenticate/registerclient", "/api/authenticate/registeradvisor", "/api/authenticate/generatepasswordtoken",
    "/api/authenticate/forgotpassword", "/api/authenticate/confirm-email-client", "/api/authenticate/confirm-email-advisor" };
app.Use(async (context, next) =>
{
    string path = context.Request.Path.Value.TrimEnd('/');
    if (path.StartsWith("/api/") && !anonymous.Contains(path))
    {
        string header = context.Request.Headers.Authorization.ToString();
        string email = header.StartsWith("bearer ", StringComparison.OrdinalIgnoreCase) ? context.RequestServices.GetRequiredService<Tokens>().Validate(header[7..]) : null;
        var user = email == null ? null : context.RequestServices.GetRequiredService<StubState>().User(email);
        if (user == null)
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }
        context.Items["user"] = user;
    }
    await next();
});

app.MapAuthenticationEndpoints();
app.MapAccountEndpoints();
app.MapWalletEndpoints();
app.MapTransactionEndpoints();
app.MapDeviceEndpoints();
app.MapHub<LiveHub>(builder.Configuration["SignalRHub"]);
app.Run();
