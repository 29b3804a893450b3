/*
 * Checks that the mapper built by MappingConfiguration from the assembly holding AppStart works in
 * both directions. Inbound, it turns JSON shaped like server replies into app models; outbound, it
 * turns app models into DTOs whose JSON uses the server's field names. Inbound tests go through
 * Map, which deserializes with Newtonsoft.Json into a DTO and then maps that DTO. The outbound
 * test maps models and searches the serialized text. The Gun and Location constants are spliced
 * into the larger JSON strings, so a change to either reaches every test that embeds it.
 */
using System;
using System.Linq;
using AutoMapper;
using BriteRen.Common;
using BriteRen.Common.Configurations;
using BriteRen.Common.Dto;
using BriteRen.Common.Enum;
using BriteRen.Common.Models;
using Newtonsoft.Json;
using Xunit;

namespace BriteRen.Tests
{
    // Rule: the AutoMapper maps, built as App builds them, turn server-shaped JSON into models.
    public class MappingTests
    {
        /// <summary>
        /// Built once as a static field and shared by every test in the class; its maps come from
        /// the assembly that contains AppStart, so only maps found there are exercised.
        /// </summary>
        static readonly IMapper Mapper = MappingConfiguration.CreateMapper(typeof(AppStart).Assembly);

        /// <summary>
        /// A gun as the server sends it, with null avatar and licence and numeric accepted and
        /// status codes; the shoot test expects accepted 1 to become GunConnected.Accepted and
        /// status 4 to become ShootInvitationStatus.Host.
        /// </summary>
        const string Gun = @"{""_id"":""u1"",""firstName"":""Ann"",""lastName"":""Lee"",""email"":""ann@x.io"",""phoneNumber"":""07123456789"",
            ""avatar"":null,""organiser"":true,""gunLicence"":null,""accepted"":1,""status"":4}";
        /// <summary>
        /// An estate whose coordinates arrive as strings and whose bag range is two numbers; it
        /// embeds Gun in gunsVisitedLocation and is itself embedded in the shoot and search JSON.
        /// </summary>
        const string Location = @"{""_id"":""loc-1"",""name"":""Glenbrae Moor"",""description"":""d"",""coverImage"":""http://localhost:5080/c.png"",
            ""address"":""a"",""postcode"":""TD7 5HB"",""bagRangeMin"":40,""bagRangeMax"":120,""fileList"":[""http://localhost:5080/1.png""],
            ""quarry"":[{""_id"":""q-grouse"",""name"":""Grouse"",""actualCount"":0}],""coordinates"":{""latitude"":""55.551"",""longitude"":""-2.853""},
            ""featured"":true,""lastVisitedEvent"":{""shootId"":""s1"",""shootDate"":1714521600000},""gunsVisitedLocation"":[" + Gun + "]}";

        /// <summary>
        /// Two steps: the JSON fills TDto, then the mapper builds T from it, so a test breaks if
        /// either the DTO's JSON names or the map itself stop matching.
        /// </summary>
        static T Map<TDto, T>(string json) => Mapper.Map<T>(JsonConvert.DeserializeObject<TDto>(json));

        [Fact]
        public void LocationJsonMapsToLocation()
        {
            var location = Map<LocationDto, Location>(Location);

            Assert.Equal("Glenbrae Moor", location.Title);
            // The latitude string "55.551" must arrive as the double 55.551.
            Assert.Equal(55.551, location.Coordinates.Latitude);
            Assert.Equal(-2.853, location.Coordinates.Longitude);
            Assert.Equal("Grouse", location.Quarry.Single().Name);
            Assert.Equal("s1", location.LastVisitedEvent.ShootId);
            // The epoch milliseconds are expected as local time, computed the same way here, so
            // the assertion holds in whatever time zone the tests run.
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1714521600000).LocalDateTime, location.LastVisitedEvent.Date);
            Assert.Equal("Ann", location.GunsVisitedLocation.Single().FirstName);
            // The text joins bagRangeMin 40 and bagRangeMax 120 with a spaced dash, giving "40 -
            // 120".
            Assert.Equal("40 - 120", location.BagRangeMinText);
        }

        [Fact]
        public void ShootJsonMapsToShoot()
        {
            // A shoot with a numeric date and status, an actual bag of two quarry rows, the whole
            // Location and Gun, one image and one note.
            var json = @"{""_id"":""s1"",""date"":1767261600000,""status"":1,
                ""bag"":{""requestedBag"":150,""actualBag"":{""quarry"":[{""_id"":""q-duck"",""name"":""Duck"",""actualCount"":2},{""_id"":""q-pheasant"",""name"":""Pheasant"",""actualCount"":40}]}},
                ""location"":" + Location + @",""guns"":[" + Gun + @"],""images"":[{""_id"":""i1"",""url"":""http://localhost:5080/i.png"",""ownerId"":""u1"",
                ""status"":[{""gunId"":""u1"",""hidden"":true}],""imageUploader"":""Ann"",""eventId"":""s1""}],
                ""notes"":[{""gun"":" + Gun + @",""note"":""Great day""}],""privateEventLocation"":null,""birds"":[]}";

            var shoot = Map<ShootDto, Shoot>(json);

            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(1767261600000).LocalDateTime, shoot.Date);
            // Status code 1 is expected to come out as ShootStatus.Completed.
            Assert.Equal(ShootStatus.Completed, shoot.Status);
            Assert.Equal(150, shoot.Bag.RequestedBag);
            // The actual count is the sum of the quarry rows: 2 ducks plus 40 pheasants gives 42.
            Assert.Equal(42, shoot.Bag.ActualBag.ActualCount);
            // The bird names are joined in their JSON order with a comma and a space.
            Assert.Equal("Duck, Pheasant", shoot.BirdsNames);
            Assert.Equal(-2.853, shoot.Location.Coordinates.Longitude);
            Assert.Equal(ShootInvitationStatus.Host, shoot.Guns.Single().Status);
            Assert.Equal(GunConnected.Accepted, shoot.Guns.Single().Accepted);
            Assert.Equal("Great day", shoot.Notes.Single().Message);
            Assert.Equal("Ann", shoot.Notes.Single().Gun.FirstName);
            // The images array becomes EventGalleryCollection.
            Assert.Equal("i1", shoot.EventGalleryCollection.Single().Id);
        }

        [Fact]
        public void SearchResultJsonMapsGunsEstatesAndShoots()
        {
            // The count is taken as given (3) rather than from the list lengths, and privateEvents
            // fills the Shoots list; its location has only a name and empty lists.
            var json = @"{""count"":3,""offset"":0,""guns"":[" + Gun + @"],""locations"":[" + Location + @"],
                ""privateEvents"":[{""_id"":""s2"",""date"":1767261600000,""status"":0,""guns"":[],""notes"":[],""images"":[],""birds"":[],
                ""location"":{""name"":""Home farm"",""fileList"":[],""quarry"":[]}}]}";

            var result = Map<SearchResultDto, SearchResult>(json);

            Assert.Equal(3, result.Count);
            Assert.Equal("ann@x.io", result.Guns.Single().Email);
            Assert.Equal("loc-1", result.Locations.Single().Id);
            // A private event's location name is read as Title, the same as an estate's.
            Assert.Equal("Home farm", result.Shoots.Single().Location.Title);
        }

        [Fact]
        public void SentModelsMapToServerNames()
        {
            // Outbound direction: models built in code are mapped to DTOs and serialized, and the
            // assertions look for the server's camel-case names in the raw JSON text.
            var user = JsonConvert.SerializeObject(Mapper.Map<NewUserDto>(new NewUser("Ann", "Lee", "ann@x.io", "secret1", "7123456789", "v1")));
            var enquiry = JsonConvert.SerializeObject(Mapper.Map<EnquiryDto>(new Enquiry("u1", "loc-1", "40", "120", "n", "07123456789", "ann@x.io",
                new EnquiryContact { Phone = true })));

            Assert.Contains(@"""email"":""ann@x.io""", user);
            Assert.Contains(@"""password"":""secret1""", user);
            Assert.Contains(@"""voucherCode"":""v1""", user);
            Assert.Contains(@"""locationId"":""loc-1""", enquiry);
            Assert.Contains(@"""bagSizeMax"":""120""", enquiry);
            // All three preferences are written, the false ones too, in the order none, phone,
            // email; since this is an exact substring match, changing that order breaks it.
            Assert.Contains(@"""contactPreferences"":{""none"":false,""phone"":true,""email"":false}", enquiry);
        }
    }
}
