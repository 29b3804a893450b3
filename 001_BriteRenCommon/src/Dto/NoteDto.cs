/*
 * A gun paired with note text read from the JSON key "note".
 */
using Newtonsoft.Json;
using BriteRen.Common.Models;

namespace BriteRen.Common.Dto
{
    public class NoteDto
    {
        public GunDto Gun { get; set; }

        [JsonProperty("note")]
        public string Message { get; set; }
    }
}
