// Stands in for the app's backend (locations, quarry, offers, adverts, guidelines, enquiries, feedback), image host and postcode look-up.
using System.Globalization;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using static Store;
using static UsersApi;

public static class ContentApi
{
    static readonly Regex UkPostcode = new(@"^(GIR ?0AA|[A-Z]{1,2}[0-9][A-Z0-9]? ?[0-9][A-Z]{2})$", RegexOptions.IgnoreCase);

    static double Miles(double lat1, double lon1, double lat2, double lon2)
    {
        double Rad(double d) => d * Math.PI / 180;
        var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
        return 3958.8 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
    }

    static double Number(HttpContext ctx, string key, double fallback) =>
        double.TryParse(ctx.Request.Query[key], NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : fallback;

    static IResult Stored(List<System.Text.Json.Nodes.JsonNode> list, System.Text.Json.Nodes.JsonNode body)
    {
        if (body == null) return Results.StatusCode(400);
        lock (Gate) list.Add(body);
        return Results.StatusCode(201);
    }

    public static void Map(WebApplication app)
    {
        app.MapGet("/api/locations", (HttpContext ctx) =>
        {
            var q = ctx.Request.Query;
            var limit = (int)Number(ctx, "limit", int.MaxValue);
            var offset = (int)Number(ctx, "offset", 0);
            var lat = Number(ctx, "latitude", 0);
            var lon = Number(ctx, "longitude", 0);
            var distance = Number(ctx, "distance", 250);
            var byDistance = lat != 0 || lon != 0;
            var text = q["query"].ToString().Trim();
            var status = q["status"].ToString();
            var quarry = q["quarry"].Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
            lock (Gate)
            {
                var me = Me(ctx);
                var found = Seed.Locations
                    .Where(l => status.Length == 0 || string.Equals(l.Status, status, StringComparison.OrdinalIgnoreCase))
                    .Where(l => text.Length == 0 || l.Name?.Contains(text, StringComparison.OrdinalIgnoreCase) == true)
                    .Where(l => quarry.Count == 0 || l.Quarry.Intersect(quarry).Any())
                    .Select(l => (Location: l, Position: Position(l)))
                    .Select(x => (x.Location, Miles: byDistance && x.Position is { } p ? Miles(lat, lon, p.Lat, p.Lon) : (double?)null))
                    .Where(x => !byDistance || x.Miles <= distance)
                    .OrderBy(x => x.Miles ?? 0)
                    .ToList();
                var page = found.Skip(offset).Take(limit).Select(x => Location(x.Location, me.Id, false)).ToList();
                return Results.Json(new { count = found.Count, offset, contents = page });
            }
        });

        app.MapGet("/api/locations/mostRecent", () => Results.Json(new { dateCreated = Seed.Locations.Select(l => l.DateCreated).DefaultIfEmpty().Max() }));

        app.MapGet("/api/locations/{id}", (HttpContext ctx, string id) =>
        {
            lock (Gate)
            {
                var location = Seed.Locations.FirstOrDefault(l => l.Id == id);
                return location == null ? Results.StatusCode(404) : Results.Json(Location(location, Me(ctx).Id, true));
            }
        });

        app.MapGet("/api/locations/{id}/images", (string id) =>
        {
            var location = Seed.Locations.FirstOrDefault(l => l.Id == id);
            if (location == null) return Results.StatusCode(404);
            var images = location.FileList.Select(u => new
            {
                _id = Path.GetFileNameWithoutExtension(u), url = Url(u), ownerId = (string)null, status = Array.Empty<object>(), imageUploader = location.Name, eventId = (string)null
            });
            return Results.Json(Page(images));
        });

        app.MapPost("/api/locations/{id}/recommend", async (HttpContext ctx, string id) =>
        {
            var body = await Body.Read(ctx.Request);
            return Seed.Locations.Any(l => l.Id == id) ? Stored(Recommendations, body) : Results.StatusCode(404);
        });

        app.MapGet("/api/quarry", () => Results.Json(Page(Seed.Quarry.Select(q => Quarry(q.Id)))));

        app.MapGet("/api/quarry/{id}", (string id) =>
            Seed.Quarry.Any(q => q.Id == id) ? Results.Json(Quarry(id)) : Results.StatusCode(404));

        app.MapGet("/api/quarry/{id}/locations", (HttpContext ctx, string id) =>
        {
            lock (Gate)
            {
                var me = Me(ctx);
                return Results.Json(Page(Seed.Locations.Where(l => l.Quarry.Contains(id)).Select(l => Location(l, me.Id, false))));
            }
        });

        app.MapGet("/api/offers", () => Results.Json(Page(Seed.Offers.Select(o => WithUrls(o.DeepClone())))));
        app.MapGet("/api/adverts", () => Results.Json(Page(Seed.Adverts.Select(o => WithUrls(o.DeepClone())))));
        app.MapGet("/api/guidelines", () => Results.Json(Page(Seed.Guidelines.Select(o => WithUrls(o.DeepClone())))));

        app.MapPost("/api/enquiries", async (HttpContext ctx) =>
        {
            var body = await Body.Read(ctx.Request);
            return Stored(Enquiries, body);
        });

        app.MapPost("/api/feedback", async (HttpContext ctx) =>
        {
            var body = await Body.Read(ctx.Request);
            return string.IsNullOrWhiteSpace(body.Str("message")) ? Results.StatusCode(400) : Stored(Feedback, body);
        });

        app.MapGet("/terms", () => Results.Text("BriteRen terms and conditions\n\nBy registering you agree to use the app to organise shoots lawfully and safely."));

        app.MapGet("/postcodes/{postcode}", (string postcode) =>
        {
            var known = FindPostcode(postcode);
            return known == null
                ? Results.Json(new { status = 404, error = "Postcode not found" }, statusCode: 404)
                : Results.Json(new { status = 200, result = new { postcode = known.Postcode, longitude = known.Longitude, latitude = known.Latitude } });
        });

        app.MapGet("/postcodes/{postcode}/validate", (string postcode) =>
            Results.Json(new { status = 200, result = UkPostcode.IsMatch(postcode.Trim()) }));

        app.MapPost("/cloudinary/v1_1/demo/image/upload", async (HttpContext ctx) =>
        {
            var b = await Body.Read(ctx.Request);
            var file = b.Str("file") ?? "";
            var comma = file.IndexOf("base64,", StringComparison.Ordinal);
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(comma < 0 ? "" : file[(comma + 7)..]);
            }
            catch (FormatException)
            {
                bytes = Array.Empty<byte>();
            }
            if (string.IsNullOrWhiteSpace(b.Str("upload_preset")) || bytes.Length == 0)
            {
                return Results.StatusCode(400);
            }
            var format = bytes.Length > 3 && bytes[0] == 0xFF && bytes[1] == 0xD8 ? "jpg" : bytes[0] == 'G' && bytes[1] == 'I' ? "gif" : "png";
            var upload = new Upload { PublicId = Convert.ToHexString(RandomNumberGenerator.GetBytes(10)).ToLowerInvariant(), Format = format, Preset = b.Str("upload_preset"), Bytes = bytes };
            var version = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            lock (Gate) Uploads[upload.PublicId] = upload;
            var url = $"{Origin.Value}/cloudinary/demo/image/upload/v{version}/{upload.PublicId}.{format}";
            return Results.Json(new
            {
                public_id = upload.PublicId, version, format, resource_type = "image", bytes = bytes.Length,
                created_at = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ"), url, secure_url = url
            });
        });

        // Transformation segments after upload/ (h_28,w_28,...) are ignored: the last segment names the image.
        app.MapGet("/cloudinary/demo/image/upload/{**rest}", (string rest) =>
        {
            var id = Path.GetFileNameWithoutExtension(rest.Split('/').Last());
            Upload upload;
            lock (Gate) Uploads.TryGetValue(id, out upload);
            return upload == null ? Results.StatusCode(404) : Results.File(upload.Bytes, upload.Format == "jpg" ? "image/jpeg" : "image/" + upload.Format);
        });
    }
}
