/*
 * Holds a single numeric creation timestamp named DateCreated.
 */
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class LatestLocationTimeDto
    {
        public long DateCreated { get; set; }
    }
}
