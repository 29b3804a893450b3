// Stands in for the app's backend, image host and postcode look-up (the chat server is in Chat.cs).
var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrEmpty(builder.Configuration["urls"]))
{
    builder.WebHost.UseUrls("http://localhost:5080");
}
builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
Tokens.Secret = builder.Configuration["TokenSecret"] ?? Tokens.Secret;
Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));

var app = builder.Build();

// The app joins some paths into "//"; collapse them. Every /api route but sign-in needs the bearer token.
app.Use(async (ctx, next) =>
{
    var path = ctx.Request.Path.Value ?? "/";
    while (path.Contains("//")) path = path.Replace("//", "/");
    ctx.Request.Path = path.Length > 1 ? path.TrimEnd('/') : path;
    Store.Origin.Value = $"{ctx.Request.Scheme}://{ctx.Request.Host}";

    if (ctx.Request.Path.StartsWithSegments("/api") && !ctx.Request.Path.StartsWithSegments("/api/auth"))
    {
        var header = ctx.Request.Headers.Authorization.ToString();
        var claims = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? Tokens.Validate(header[7..].Trim()) : null;
        if (claims == null)
        {
            ctx.Response.StatusCode = 401;
            return;
        }
        ctx.Items["uid"] = claims.Str("userId");
    }
    await next();
});
app.UseRouting();

var users = app.MapGroup("/api/users/{uid}").AddEndpointFilter(async (context, next) =>
    string.Equals(context.HttpContext.Request.RouteValues["uid"] as string, context.HttpContext.Items["uid"] as string, StringComparison.Ordinal)
        ? await next(context)
        : Results.StatusCode(403));

UsersApi.Map(app, users);
ShootsApi.Map(app, users);
ContentApi.Map(app);
app.MapChat();

app.Run();
