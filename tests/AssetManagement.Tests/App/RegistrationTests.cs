/*
 * Finds every concrete Blazor component in the shared UI and client assemblies and uses reflection
 * to collect the distinct types of their [Inject] properties. It then checks that TestApp's
 * service provider resolves each of those types, plus ClientApp itself, so a component injecting
 * an unregistered service fails here.
 */
using System.Reflection;
using AssetManagement.Client;
using AssetManagement.UI.Common;
using Microsoft.AspNetCore.Components;

namespace AssetManagement.Tests.App;

public class RegistrationTests
{
    [Fact]
    public void Every_injected_service_of_every_component_and_page_resolves()
    {
        using var app = new TestApp();
        var components = typeof(LoginComponent).Assembly.GetTypes().Concat(typeof(ClientApp).Assembly.GetTypes())
            .Where(t => typeof(ComponentBase).IsAssignableFrom(t) && !t.IsAbstract);
        var injected = components.SelectMany(t => t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(p => p.GetCustomAttribute<InjectAttribute>() != null)
            .Select(p => p.PropertyType).Distinct().ToList();

        // Guards the scan itself: a known injected type must be in the list, so an empty or
        // mis-built list cannot pass without checking anything.
        Assert.Contains(typeof(BlazorApplicationInsights.IApplicationInsights), injected);
        foreach (var type in injected.Append(typeof(ClientApp)))
        {
            Assert.NotNull(app.Services.GetService(type));
        }
    }
}
