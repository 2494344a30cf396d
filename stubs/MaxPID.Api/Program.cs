// A small working replacement of the MaxPID API server (https://api.example), not the real one:
// POST /Token signs in the accounts of accounts.json, POST /api/Account/ForgotPassword "mails" a
// reset link by printing it. Start: dotnet run --project stubs/MaxPID.Api -- --urls http://127.0.0.1:5080
using System.Security.Cryptography;
using System.Text.Json;

var accounts = JsonSerializer.Deserialize<Account[]>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "accounts.json")));
var app = WebApplication.CreateBuilder(args).Build();

app.MapPost("/Token", (HttpRequest request) =>
{
    var form = request.Form;
    var account = accounts.FirstOrDefault(a => a.Email == form["username"] && a.Password == form["password"]);
    if (form["grant_type"] != "password" || account == null)
        return Results.BadRequest(new { error = "invalid_grant", error_description = "The user name or password is incorrect." });
    return Results.Ok(new { access_token = NewCode(), token_type = "bearer", expires_in = 86400, userName = account.Email });
});

app.MapPost("/api/Account/ForgotPassword", (ForgotPasswordRequest request) =>
{
    if (!accounts.Any(a => a.Email == request.Email))
        return Results.Ok(new { Success = false, Message = "No account has this email." });
    Console.WriteLine($"mail to {request.Email}: {request.ResetUrl}?email={Uri.EscapeDataString(request.Email)}&code={NewCode()}");
    return Results.Ok(new { Success = true, Message = "A reset link was sent." });
});

app.Run();

static string NewCode() => Convert.ToHexString(RandomNumberGenerator.GetBytes(24));

record Account(string Email, string Password);
record ForgotPasswordRequest(string Email, string ResetUrl);
