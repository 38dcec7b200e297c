/*
 * Builds the WebAssembly host and its services, then lets ClientApp restore a stored, unexpired
 * session before the app starts running.
 */
using AssetManagement.Client;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");
builder.Services.AddAssetManagement(builder.Configuration);

var host = builder.Build();
await host.Services.GetRequiredService<ClientApp>().Start();
await host.RunAsync();
