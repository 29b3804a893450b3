/*
 * Models one shoot: its date, bag, status, location, guns, notes, images and birds. Three
 * constructors fill the same properties. Two take a Unix timestamp converted through
 * DateTimeHelper, and one takes a ready DateTime that Json.NET uses during deserialization. Each
 * derives TimeStatus once from Date against today's date. AddGuns and RemoveGuns replace the Guns
 * collection with a new list, while UpdateUserNote edits the Notes collection in place.
 */
using BriteRen.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BriteRen.Common.Enum;
using Newtonsoft.Json;

namespace BriteRen.Common.Models
{
    public class Shoot
    {
        public string Id { get; }
        public DateTime Date { get; }
        public Bag Bag { get; }
        public ShootStatus Status { get; }
        public Location Location { get; }
        public ICollection<Gun> Guns { get; private set; }
        public ICollection<Note> Notes { get; }
        public TimeStatus TimeStatus { get; }
        // Written under the name the JSON constructor reads, so a cached shoot keeps its gallery.
        [JsonProperty("images")]
        public ICollection<Image> EventGalleryCollection { get; }
        public string PrivateEventLocation { get; }
        public List<Quarry> Birds { get; private set; }
        public string PrivateEventPostcode { get; }
        public string BirdsNames => DisplaySelectedBirdNames();

        //This is added so i dont send more offline request to save the note
        public bool NotesUpdatedOffline { get; set; }

        public Shoot(string id, long date, Bag bag, ShootStatus status, Location location, ICollection<Gun> guns,
            ICollection<Note> notes, List<Image> images)
        {
            Id = id;
            Date = DateTimeHelper.UnixTimeStampToDateTime(date, true);
            Bag = bag;
            Status = status;
            Location = location;
            Guns = guns;
            Notes = notes;
            TimeStatus = DetermineTimeStatus();
            EventGalleryCollection = images;
            PrivateEventLocation = string.Empty;
            // Without private event data, the location text is empty rather than null and Birds
            // stays null, so BirdsNames relies on the bag's quarry.
            Birds = null;
        }

        public Shoot(string id, long date, Bag bag, ShootStatus status, Location location, ICollection<Gun> guns,
            ICollection<Note> notes, List<Image> images, string privateEventLocation, List<Quarry> birds)
        {
            Id = id;
            Date = DateTimeHelper.UnixTimeStampToDateTime(date, true);
            Bag = bag;
            Status = status;
            Location = location;
            Guns = guns;
            Notes = notes;
            TimeStatus = DetermineTimeStatus();
            EventGalleryCollection = images;
            PrivateEventLocation = privateEventLocation;
            Birds = birds;
        }

        [JsonConstructor]
        public Shoot(string id, DateTime date, Bag bag, ShootStatus status, Location location, ICollection<Gun> guns,
            ICollection<Note> notes, List<Image> images, string privateEventLocation, List<Quarry> birds)
        {
            Id = id;
            Date = date;
            Bag = bag;
            Status = status;
            Location = location;
            Guns = guns;
            Notes = notes;
            // TimeStatus is not recomputed later, so a shoot kept in memory past midnight keeps
            // its earlier Present, Future or Past value.
            TimeStatus = DetermineTimeStatus();
            EventGalleryCollection = images;
            PrivateEventLocation = privateEventLocation;
            Birds = birds;
        }


        public void SetBirds(List<Quarry> birds)
        {
            Birds = birds;
        }

        public void AddGuns(List<Gun> guns)
        {
            // Copies into a new list before adding, so the collection given to the constructor is
            // not modified; duplicate guns are not filtered out.
            var currentGuns = Guns.ToList();
            currentGuns.AddRange(guns);
            Guns = currentGuns;
        }

        public void RemoveGuns(List<Gun> guns)
        {
            var currentGuns = Guns.ToList();
            foreach (var gun in guns)
                currentGuns?.RemoveAll(item => item.Id == gun.Id);
            Guns = currentGuns;
        }

        private TimeStatus DetermineTimeStatus()
        {
            // The same calendar day as today is Present; otherwise a later date is Future and
            // anything else is Past.
            if (DateTimeHelper.DateEquals(Date, DateTime.Today)) return TimeStatus.Present;
            return DateTimeHelper.DateAfter(Date, DateTime.Today, true) ? TimeStatus.Future : TimeStatus.Past;
        }

        public void UpdateUserNote(Note note)
        {
            // A copy is searched so the match is found before Notes changes; only the first note
            // for the same gun Id is replaced, and Notes must accept Remove and Add.
            var existingNote = Notes.ToList().FirstOrDefault(item => item.Gun.Id == note.Gun.Id);
            if (existingNote != null)
                Notes.Remove(existingNote);
            Notes.Add(note);
        }

        private string DisplaySelectedBirdNames()
        {
            if (Birds == null && Bag?.ActualBag == null) return string.Empty;
            var stringBuilder = new StringBuilder();
            // Quarry from the actual bag wins when it has any entries; otherwise the Birds list is
            // used. Names are joined with ", " and the trailing separator is trimmed, so Pheasant
            // and Partridge give "Pheasant, Partridge".
            var quarrys = Bag?.ActualBag != null && Bag.ActualBag.Quarry.Any() ? Bag.ActualBag.Quarry : Birds;
            if (quarrys == null) return string.Empty;
            foreach (var quarry in quarrys)
                // Adding comma and space inbetween quarry but not at the end
                stringBuilder.Append($"{quarry.Name}, ");

            return stringBuilder.ToString().TrimEnd(',', ' ');
        }
    }
}
