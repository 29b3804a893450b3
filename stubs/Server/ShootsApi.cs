// Stands in for the app's backend: shoots (events), their guns, bag, notes and gallery images.
using static Store;
using static UsersApi;

public static class ShootsApi
{
    static Shoot Find(string id, string userId) => Shoots.FirstOrDefault(s => s.Id == id && s.Guns.Any(g => g.UserId == userId));

    static void Invite(Shoot shoot, User organiser, User gun, string customMessage)
    {
        if (gun == null || shoot.Guns.Any(g => g.UserId == gun.Id)) return;
        shoot.Guns.Add(new ShootGun { UserId = gun.Id, Status = 0 });
        Notify(gun.Id, 2, organiser.Id, $"{DisplayName(organiser)} invited you to shoot at {PlaceName(shoot)}", shoot.Id, customMessage: customMessage);
    }

    public static void Map(WebApplication app, RouteGroupBuilder users)
    {
        users.MapGet("/events", (HttpContext ctx) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                var mine = Shoots.Where(s => s.Guns.Any(g => g.UserId == me.Id));
                var shown = mine.Where(s => !s.Guns.Any(g => g.UserId == me.Id && g.Hidden));
                if (bool.TryParse(ctx.Request.Query["attendedShootsOnly"], out var attended) && attended)
                {
                    return Results.Json(mine.Where(s => s.Status != 2 && s.Guns.Any(g => g.UserId == me.Id && Attended(g)))
                        .Select(s => new { date = s.Date }).ToList());
                }
                return Results.Json(Page(shown.OrderBy(s => s.Date).Select(s => ShootJson(s, me.Id))));
            }
        });

        var events = app.MapGroup("/api/events");

        events.MapPost("", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var locationId = b.Str("locationId");
                var date = b.Long("date") ?? 0;
                if (date > 0 && date < 100_000_000_000) date *= 1000;
                if (locationId != null ? Seed.Locations.All(l => l.Id != locationId) : string.IsNullOrWhiteSpace(b.Str("privateEventLocation")))
                {
                    return Results.StatusCode(400);
                }
                var shoot = new Shoot
                {
                    Id = NewId(),
                    OrganiserId = me.Id,
                    LocationId = locationId,
                    PrivateLocation = locationId == null ? b.Str("privateEventLocation") : null,
                    PrivatePostcode = locationId == null ? b.Str("privateEventPostcode") : null,
                    CustomMessage = b.Str("customMessage"),
                    Date = date,
                    RequestedBag = b.Obj("bag").Int("requestedBag") ?? 0,
                    Birds = b.Obj("birds").Quarry() ?? new()
                };
                shoot.Guns.Add(new ShootGun { UserId = me.Id, Organiser = true, Status = 4 });
                Shoots.Add(shoot);
                foreach (var key in b.Obj("guns").Strings()) Invite(shoot, me, ResolveOrInvite(key), shoot.CustomMessage);
                return Results.Json(ShootJson(shoot, me.Id), statusCode: 201);
            }
        });

        events.MapGet("/{id}", (HttpContext ctx, string id) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                var shoot = Find(id, me.Id);
                return shoot == null ? Results.StatusCode(404) : Results.Json(ShootJson(shoot, me.Id));
            }
        });

        events.MapPost("/{id}/cancel", (HttpContext ctx, string id) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                var shoot = Find(id, me.Id);
                if (shoot == null) return Results.StatusCode(404);
                if (shoot.OrganiserId != me.Id) return Results.StatusCode(403);
                shoot.Status = 2;
                foreach (var g in shoot.Guns.Where(g => g.UserId != me.Id))
                {
                    Notify(g.UserId, 5, me.Id, $"{DisplayName(me)} cancelled the shoot at {PlaceName(shoot)}", shoot.Id);
                }
                return Results.Ok();
            }
        });

        events.MapPost("/{id}/guns", async (HttpContext ctx, string id) =>
        {
            var keys = (await Body.Read(ctx.Request)).Strings();
            var action = ctx.Request.Query["action"].ToString();
            lock (Gate)
            {
                var me = Me(ctx);
                var shoot = Find(id, me.Id);
                if (shoot == null) return Results.StatusCode(404);
                if (shoot.OrganiserId != me.Id && !(action.Equals("add", StringComparison.OrdinalIgnoreCase) && shoot.Guns.Any(g => g.UserId == me.Id && g.Status == 1))) return Results.StatusCode(403);
                if (action.Equals("add", StringComparison.OrdinalIgnoreCase))
                {
                    foreach (var key in keys) Invite(shoot, me, ResolveOrInvite(key), null);
                }
                else if (action.Equals("remove", StringComparison.OrdinalIgnoreCase))
                {
                    var ids = keys.Select(k => (UserById(k) ?? UserByEmail(k) ?? UserByPhone(k))?.Id).ToList();
                    shoot.Guns.RemoveAll(g => !g.Organiser && ids.Contains(g.UserId));
                }
                else
                {
                    return Results.StatusCode(400);
                }
                return Results.Ok();
            }
        });

        events.MapPost("/{id}/bag", async (HttpContext ctx, string id) =>
        {
            var bag = (await Body.Read(ctx.Request)).Obj("bag");
            lock (Gate)
            {
                var shoot = Find(id, Me(ctx).Id);
                if (shoot == null) return Results.StatusCode(404);
                if (bag == null) return Results.StatusCode(400);
                if (bag.Has("requestedBag")) shoot.RequestedBag = bag.Int("requestedBag") ?? 0;
                if (bag.Has("actualBag")) shoot.ActualBag = bag.Obj("actualBag").Obj("quarry").Quarry();
                return Results.Ok();
            }
        });

        events.MapPost("/{id}/gunStatus", async (HttpContext ctx, string id) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var shoot = Find(id, me.Id);
                var status = b.Int("status");
                var entry = shoot?.Guns.FirstOrDefault(g => g.UserId == b.Str("gun"));
                if (entry == null) return Results.StatusCode(404);
                if (entry.UserId != me.Id || entry.Organiser || status is not (>= 0 and <= 3)) return Results.StatusCode(403);
                entry.Status = status.Value;
                if (status is 1 or 2)
                {
                    var verb = status == 1 ? "accepted" : "declined";
                    Notify(shoot.OrganiserId, status == 1 ? 4 : 3, me.Id, $"{DisplayName(me)} {verb} your invitation to shoot at {PlaceName(shoot)}", shoot.Id);
                }
                return Results.Ok();
            }
        });

        events.MapPut("/{id}/notes", async (HttpContext ctx, string id) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var shoot = Find(id, me.Id);
                if (shoot == null) return Results.StatusCode(404);
                if (b.Str("gun") != me.Id) return Results.StatusCode(403);
                shoot.Notes.RemoveAll(n => n.UserId == me.Id);
                shoot.Notes.Add((me.Id, b.Str("note")));
                return Results.Ok();
            }
        });

        events.MapPost("/{id}/changeGunVisibility", async (HttpContext ctx, string id) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var entry = Find(id, me.Id)?.Guns.FirstOrDefault(g => g.UserId == me.Id);
                if (entry == null) return Results.StatusCode(404);
                if (b.Str("userId") != me.Id) return Results.StatusCode(403);
                entry.Hidden = !entry.Hidden;
                return Results.Ok();
            }
        });

        events.MapGet("/{id}/images", (HttpContext ctx, string id) =>
        {
            lock (Gate)
            {
                var shoot = Find(id, Me(ctx).Id);
                if (shoot == null) return Results.StatusCode(404);
                return Results.Json(Images.Where(i => i.EventId == shoot.Id).Select(ImageJson).ToList());
            }
        });

        events.MapPost("/{id}/images", async (HttpContext ctx, string id) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var shoot = Find(id, me.Id);
                if (shoot == null) return Results.StatusCode(404);
                if (string.IsNullOrWhiteSpace(b.Str("imageUrl"))) return Results.StatusCode(400);
                var image = new Image { Id = NewId(), Url = b.Str("imageUrl"), OwnerId = me.Id, EventId = shoot.Id, Uploader = FullName(me) };
                Images.Add(image);
                return Results.Json(new { id = image.Id }, statusCode: 201);
            }
        });

        events.MapDelete("/{id}/images/{imageId}", (HttpContext ctx, string id, string imageId) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                var shoot = Find(id, me.Id);
                var image = Images.FirstOrDefault(i => i.Id == imageId && i.EventId == id);
                if (shoot == null || image == null) return Results.StatusCode(404);
                if (image.OwnerId != me.Id) return Results.StatusCode(403);
                Images.Remove(image);
                return Results.Ok();
            }
        });

        app.MapPut("/api/images/{imageId}", async (HttpContext ctx, string imageId) =>
        {
            var b = await Body.Read(ctx.Request);
            lock (Gate)
            {
                var me = Me(ctx);
                var image = Images.FirstOrDefault(i => i.Id == imageId);
                if (image == null || Find(image.EventId, me.Id) == null) return Results.StatusCode(404);
                if (b.Str("requestedBy") != me.Id || b.Bool("hidden") is not bool hidden) return Results.StatusCode(400);
                image.Hidden[me.Id] = hidden;
                return Results.Ok();
            }
        });
    }
}
