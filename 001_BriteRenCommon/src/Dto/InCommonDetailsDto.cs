/*
 * Guns and shoot events held in common, bound by property names.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace BriteRen.Common.Dto
{
    public class InCommonDetailsDto
    {
        public ICollection<GunDto> Guns { get; set; }
        public ICollection<ShootDto> Events { get; set; }
    }
}
