/*
 * Checks that ApiAuthenticationStateProvider builds the user from the JWT kept under "authToken"
 * in local storage. With nothing stored, the user is anonymous. While the token's exp lies ahead,
 * the name and roles come from its payload. Once exp has passed, the user is anonymous again and
 * IsTokenExpired is true. One provider instance is reused while the stored token is swapped, so
 * each call has to read storage afresh.
 */
using System.Security.Claims;
using AssetManagement.Core.App.Common.Services.Authentication;
using AssetManagement.Core.Models.Users;

namespace AssetManagement.Tests.App;

public class ApiAuthenticationStateProviderTests
{
    [Fact]
    public async Task Claims_come_from_the_stored_token_until_it_expires()
    {
        var storage = new FakeLocalStorage();
        var provider = new ApiAuthenticationStateProvider(storage);
        Assert.False((await provider.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated);

        long exp = DateTimeOffset.UtcNow.AddMinutes(5).ToUnixTimeSeconds();
        // Payload lengths of every remainder exercise the base64url padding.
        foreach (string name in new[] { "a@b.io", "ab@b.io", "abc@b.io" })
        {
            await storage.SetItemAsync("authToken", TestData.Jwt(new Dictionary<string, object> { ["exp"] = exp, [ClaimTypes.Name] = name, [ClaimTypes.Role] = new[] { "Client", "Advisor" }, ["PublicId"] = 5 }));
            var user = (await provider.GetAuthenticationStateAsync()).User;
            Assert.Equal(name, user.Identity.Name);
        }
        // The role claim was an array, and GetRolesFromToken maps each string to a UserRole in the
        // order given.
        Assert.Equal(new List<UserRole> { UserRole.Client, UserRole.Advisor }, await provider.GetRolesFromToken());

        // Here the role is a single string instead of an array, and IsInRole still finds it.
        await storage.SetItemAsync("authToken", TestData.Jwt(new Dictionary<string, object> { ["exp"] = exp, [ClaimTypes.Role] = "Client" }));
        Assert.True((await provider.GetAuthenticationStateAsync()).User.IsInRole("Client"));
        Assert.False(await provider.IsTokenExpired());

        // exp minus 600 seconds lies five minutes in the past, so this token counts as expired.
        await storage.SetItemAsync("authToken", TestData.Jwt(new Dictionary<string, object> { ["exp"] = exp - 600, [ClaimTypes.Name] = "a@b.io" }));
        Assert.False((await provider.GetAuthenticationStateAsync()).User.Identity.IsAuthenticated);
        Assert.True(await provider.IsTokenExpired());
    }
}
