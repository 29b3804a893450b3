// Stands in for the app's backend: sign-in, users, guns and contacts, notifications, syndicates.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using static Store;

/// <summary>
/// Serves sign-in, profile, gun-connection, search, contact, notification and syndicate routes over
/// the shared collections in Store, with auth routes under /api/auth, syndicate routes under
/// /api/syndicates and the rest on the group passed in. Handlers that take a body read it first,
/// then do all lookups and changes while holding the Gate lock, and Me finds the caller from the
/// uid in HttpContext.Items. A connection's State is 0 while an invite is pending, and AnswerInvite
/// sets it to 1 on accept or 2 on reject; addGun replaces a connection whose state is above 1 with
/// a new pending one. Notifications of type 0 are gun invites and type 1 are syndicate additions,
/// and removing or answering a connection deletes the matching type 0 ones. Sign-in accepts the
/// stored password, clearing any temporary one, or the temporary one that forgotPassword makes,
/// which newPassword then swaps for a new password.
/// </summary>
public static class UsersApi
{
    public static User Me(HttpContext ctx) => UserById(ctx.Items["uid"] as string);

    static IResult Refused(string message) => Results.Json(new { message });

    public static void Map(WebApplication app, RouteGroupBuilder users)
    {
        var auth = app.MapGroup("/api/auth");

        auth.MapPost("/login", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            var password = b.Str("password");
            lock (Gate)
            {
                var user = UserByEmail(b.Str("email"));
                if (user == null || !user.Registered)
                {
                    return Refused("Invalid credentials");
                }
                if (user.Password == password)
                {
                    user.TempPassword = null;
                    user.MustChangePassword = false;
                    return Results.Json(Tokens.Issue(user, false));
                }
                if (user.TempPassword != null && user.TempPassword == password)
                {
                    return Results.Json(Tokens.Issue(user, user.MustChangePassword));
                }
                return Refused("Invalid credentials");
            }
        });

        auth.MapPost("/register", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            var email = b.Str("email")?.Trim().ToLowerInvariant();
            var password = b.Str("password");
            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrEmpty(password))
            {
                return Results.StatusCode(400);
            }
            lock (Gate)
            {
                // A gun invited before signing up (by e-mail or phone) keeps the id it was given.
                var user = UserByEmail(email) ?? Users.FirstOrDefault(u => u.Password == null && u.Email == null && Digits(u.PhoneNumber).Length > 0 && Digits(u.PhoneNumber) == Digits(b.Str("phoneNumber")));
                if (user?.Password != null)
                {
                    return Refused("Account already exists");
                }
                if (user == null)
                {
                    user = new User { Id = NewId() };
                    Users.Add(user);
                }
                user.Email = email;
                user.FirstName = b.Str("firstName");
                user.LastName = b.Str("lastName");
                user.PhoneNumber = b.Str("phoneNumber") ?? user.PhoneNumber;
                user.Registered = true;
                user.CreatedAt = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                user.Password = password;
                return Results.Json(Tokens.Issue(user, false));
            }
        });

        auth.MapPost("/forgotPassword", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var user = UserByEmail(b.Str("email"));
                if (user?.Registered == true)
                {
                    const string letters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghjkmnpqrstuvwxyz23456789";
                    user.TempPassword = new string(Enumerable.Range(0, 10).Select(_ => letters[RandomNumberGenerator.GetInt32(letters.Length)]).ToArray());
                    user.MustChangePassword = true;
                    Console.WriteLine($"[mail to {user.Email}] Your temporary password is: {user.TempPassword}");
                }
            }
            return Results.Ok();
        });

        auth.MapPost("/newPassword", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            var newPassword = b.Str("newPassword");
            lock (Gate)
            {
                var user = UserByEmail(b.Str("email"));
                if (user?.TempPassword == null || user.TempPassword != b.Str("temporaryPassword") || string.IsNullOrEmpty(newPassword))
                {
                    return Results.StatusCode(400);
                }
                user.Password = newPassword;
                user.MustChangePassword = false;
                return Results.Ok();
            }
        });

        users.MapGet("", (HttpContext ctx) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                return Results.Json(Gun(me, me.Id));
            }
        });

        users.MapPut("", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                if (b.Has("firstName")) me.FirstName = b.Str("firstName");
                if (b.Has("lastName")) me.LastName = b.Str("lastName");
                if (b.Has("avatar")) me.Avatar = b.Str("avatar");
                if (b.Has("gunLicence")) me.GunLicence = b.Str("gunLicence");
                if (b.Has("phoneNumber")) me.PhoneNumber = b.Str("phoneNumber");
                return Results.Ok();
            }
        });

        users.MapGet("/guns", (HttpContext ctx) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                var guns = Connections.Where(c => c.From == me.Id || c.To == me.Id)
                    .Select(c => Gun(UserById(c.From == me.Id ? c.To : c.From), me.Id));
                return Results.Json(Page(guns));
            }
        });

        users.MapPut("/addGun", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var email = b.Str("email");
                var phone = b.Str("phoneNumber");
                var gun = string.IsNullOrWhiteSpace(email) ? ResolveOrInvite(null, phone) : ResolveOrInvite(email, phone);
                if (gun == null || gun.Id == me.Id)
                {
                    return Results.StatusCode(400);
                }
                var connection = ConnectionOf(me.Id, gun.Id);
                if (connection == null || connection.State > 1)
                {
                    Connections.Remove(connection);
                    Connections.Add(new Connection { From = me.Id, To = gun.Id, State = 0 });
                    Notify(gun.Id, 0, me.Id, $"{DisplayName(me)} would like to add you as a gun", customMessage: b.Str("message"));
                }
                return Results.Json(new { message = gun.Id });
            }
        });

        users.MapPut("/removeGun", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var gunId = b.Str("gunId");
                var connection = ConnectionOf(me.Id, gunId);
                if (connection == null)
                {
                    return Results.StatusCode(404);
                }
                Connections.Remove(connection);
                Notifications.RemoveAll(n => n.Type == 0 && ((n.UserId == me.Id && n.SenderId == gunId) || (n.UserId == gunId && n.SenderId == me.Id)));
                return Results.Ok();
            }
        });

        users.MapPut("/acceptGun", (Delegate)((HttpContext ctx) => AnswerInvite(ctx, 1)));
        users.MapPut("/rejectGun", (Delegate)((HttpContext ctx) => AnswerInvite(ctx, 2)));

        users.MapGet("/search", (HttpContext ctx) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                var text = ctx.Request.Query["q"].ToString().Trim();
                bool Hit(string s) => text.Length > 0 && s?.Contains(text, StringComparison.OrdinalIgnoreCase) == true;
                var guns = Users.Where(u => u.Registered && u.Id != me.Id && (Hit(FullName(u)) || Hit(u.Email))).Select(u => Gun(u, me.Id)).ToList();
                var locations = Seed.Locations.Where(l => l.Status == "live" && Hit(l.Name)).Select(l => Location(l, me.Id, false)).ToList();
                var shoots = Shoots.Where(s => s.LocationId == null && s.Guns.Any(g => g.UserId == me.Id) && Hit(s.PrivateLocation)).Select(s => ShootJson(s, me.Id)).ToList();
                return Results.Json(new { count = guns.Count + locations.Count + shoots.Count, offset = 0, guns, locations, privateEvents = shoots });
            }
        });

        users.MapGet("/inCommon", (HttpContext ctx) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                var gunId = ctx.Request.Query["gunId"].ToString();
                bool Friends(string a, string b) => ConnectionState(a, b) == 1;
                var guns = Users.Where(u => Friends(me.Id, u.Id) && Friends(gunId, u.Id)).Select(u => Gun(u, me.Id)).ToList();
                var events = Shoots.Where(s => s.Guns.Any(g => g.UserId == me.Id) && s.Guns.Any(g => g.UserId == gunId)).Select(s => ShootJson(s, me.Id)).ToList();
                return Results.Json(new { guns, events });
            }
        });

        users.MapPost("/contacts", async (HttpContext ctx) =>
        {
            var keys = (await Body.Read(ctx.Request)).Strings();
            lock (Gate)
            {
                var me = Me(ctx);
                var found = keys.Select(k => k.Contains('@') ? UserByEmail(k) : UserByPhone(k))
                    .Where(u => u != null && u.Registered && u.Id != me.Id).Distinct()
                    .Select(u => new { _id = u.Id, firstName = u.FirstName, lastName = u.LastName, avatar = Url(u.Avatar), email = u.Email, phoneNumber = u.PhoneNumber });
                return Results.Json(found.ToList());
            }
        });

        users.MapGet("/notifications", (HttpContext ctx) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                return Results.Json(Page(Notifications.Where(n => n.UserId == me.Id).OrderByDescending(n => n.CreatedAt).Select(n => NotificationJson(n, me.Id))));
            }
        });

        users.MapPost("/notifications", async (HttpContext ctx) =>
        {
            var ids = (await Body.Read(ctx.Request)).Strings();
            lock (Gate)
            {
                var me = Me(ctx);
                foreach (var n in Notifications.Where(n => n.UserId == me.Id && ids.Contains(n.Id))) n.Read = true;
                return Results.Ok();
            }
        });

        users.MapGet("/syndicates", (HttpContext ctx) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                return Results.Json(Page(Syndicates.Where(s => s.Members.Contains(me.Id)).Select(s => SyndicateJson(s, me.Id))));
            }
        });

        var syndicates = app.MapGroup("/api/syndicates");

        syndicates.MapPost("", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var syndicate = new Syndicate { Id = NewId(), Name = b.Str("name"), ChatUrl = b.Str("chatUrl") };
                foreach (var g in (b.Obj("guns") as JsonArray ?? new()).OfType<JsonObject>())
                {
                    var user = UserById(g.Str("_id")) ?? ResolveOrInvite(g.Str("email"), g.Str("phoneNumber"));
                    if (user != null && !syndicate.Members.Contains(user.Id)) syndicate.Members.Add(user.Id);
                }
                if (!syndicate.Members.Contains(me.Id)) syndicate.Members.Add(me.Id);
                Syndicates.Add(syndicate);
                foreach (var id in syndicate.Members.Where(id => id != me.Id))
                {
                    Notify(id, 1, me.Id, $"{DisplayName(me)} added you to a syndicate", syndicateId: syndicate.Id, customMessage: b.Str("customMessage"));
                }
                return Results.Json(SyndicateJson(syndicate, me.Id), statusCode: 201);
            }
        });

        syndicates.MapPut("/{id}/addGun", async (HttpContext ctx, string id) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var syndicate = Syndicates.FirstOrDefault(s => s.Id == id);
                var user = UserById(b.Str("gun")) ?? UserByEmail(b.Str("gun"));
                if (syndicate == null || user == null)
                {
                    return Results.StatusCode(404);
                }
                if (!syndicate.Members.Contains(user.Id))
                {
                    syndicate.Members.Add(user.Id);
                    if (user.Id != me.Id) Notify(user.Id, 1, me.Id, $"{DisplayName(me)} added you to a syndicate", syndicateId: syndicate.Id);
                }
                return Results.Ok();
            }
        });

        syndicates.MapPut("/{id}/removeGun", async (HttpContext ctx, string id) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var syndicate = Syndicates.FirstOrDefault(s => s.Id == id);
                var user = UserById(b.Str("gun")) ?? UserByEmail(b.Str("gun"));
                if (syndicate == null || user == null || !syndicate.Members.Remove(user.Id))
                {
                    return Results.StatusCode(404);
                }
                return Results.Ok();
            }
        });
    }

    static async Task<IResult> AnswerInvite(HttpContext ctx, int state)
    {
        var b = await Body.Read(ctx.Request);
        lock (Gate)
        {
            var me = Me(ctx);
            var connection = ConnectionOf(me.Id, b.Str("gun"));
            if (connection == null || connection.To != me.Id || connection.State != 0)
            {
                return Results.StatusCode(404);
            }
            connection.State = state;
            Notifications.RemoveAll(n => n.UserId == me.Id && (n.Id == b.Str("notificationId") || (n.Type == 0 && n.SenderId == connection.From)));
            return Results.Ok();
        }
    }
}
