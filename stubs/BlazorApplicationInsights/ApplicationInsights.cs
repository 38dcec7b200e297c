// Stand-in for the BlazorApplicationInsights telemetry package (not served here): it keeps and
// logs the signed-in user's id instead of sending it to a telemetry service.
using Microsoft.Extensions.Logging;

namespace BlazorApplicationInsights;

public interface IApplicationInsights
{
    Task SetAuthenticatedUserContext(string authenticatedUserId, string? accountId = null, bool storeInCookie = false);
}

public class ApplicationInsights : IApplicationInsights
{
    private readonly ILogger<ApplicationInsights> _logger;

    public ApplicationInsights(ILogger<ApplicationInsights> logger)
    {
        _logger = logger;
    }

    public string? AuthenticatedUserId { get; private set; }

    public Task SetAuthenticatedUserContext(string authenticatedUserId, string? accountId = null, bool storeInCookie = false)
    {
        AuthenticatedUserId = authenticatedUserId;
        _logger.LogInformation("Authenticated user context: {UserId}", authenticatedUserId);
        return Task.CompletedTask;
    }
}
