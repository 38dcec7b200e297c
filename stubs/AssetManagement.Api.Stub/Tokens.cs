// Stand-in for the platform's back-end: the bearer tokens it issues (HS256 JWTs) and the
// authenticator PINs it checks (RFC 6238 TOTP).
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using OtpNet;

namespace AssetManagement.Api.Stub;

public class Tokens
{
    private readonly byte[] _key;
    private readonly int _lifetimeSeconds;

    public Tokens(IConfiguration config)
    {
        _key = Encoding.UTF8.GetBytes(config["TokenSigningKey"]);
        _lifetimeSeconds = int.Parse(config["TokenLifetimeSeconds"]);
    }

    private static string Base64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

    private static byte[] FromBase64Url(string text)
    {
        text = text.Replace('-', '+').Replace('_', '/');
        return Convert.FromBase64String(text.PadRight(text.Length + (4 - text.Length % 4) % 4, '='));
    }

    public string Issue(StubUser user)
    {
        string header = Base64Url(JsonSerializer.SerializeToUtf8Bytes(new { alg = "HS256", typ = "JWT" }));
        string payload = Base64Url(JsonSerializer.SerializeToUtf8Bytes(new Dictionary<string, object>
        {
            ["exp"] = DateTimeOffset.UtcNow.AddSeconds(_lifetimeSeconds).ToUnixTimeSeconds(),
            [ClaimTypes.Name] = user.Email,
            [ClaimTypes.Role] = user.Type == AssetManagement.Core.Models.Users.UserType.Advisor ? "Advisor" : user.Type.ToString(),
            ["PublicId"] = user.PublicId,
        }));
        return $"{header}.{payload}.{Base64Url(HMACSHA256.HashData(_key, Encoding.ASCII.GetBytes($"{header}.{payload}")))}";
    }

    /// <summary>The e-mail of a token this server signed and that has not expired, else null.</summary>
    public string Validate(string token)
    {
        string[] parts = token?.Split('.') ?? Array.Empty<string>();
        if (parts.Length != 3 || !CryptographicOperations.FixedTimeEquals(FromBase64Url(parts[2]), HMACSHA256.HashData(_key, Encoding.ASCII.GetBytes($"{parts[0]}.{parts[1]}"))))
        {
            return null;
        }
        var payload = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(FromBase64Url(parts[1]));
        return DateTimeOffset.FromUnixTimeSeconds(payload["exp"].GetInt64()) > DateTimeOffset.UtcNow ? payload[ClaimTypes.Name].GetString() : null;
    }

    public static bool TotpMatches(string secret, string pin) =>
        secret != null && pin != null && new Totp(Base32Encoding.ToBytes(secret)).VerifyTotp(pin, out _, VerificationWindow.RfcSpecifiedNetworkDelay);

    public static string NewSecret() => Base32Encoding.ToString(KeyGeneration.GenerateRandomKey(20));

    public static string NewPin() => RandomNumberGenerator.GetInt32(0, 1_000_000).ToString("D6");
}
