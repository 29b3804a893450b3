using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// Both ways: quarry is read with locations and shoots and sent back in bags and new shoots.
    /// </summary>
    public class QuarryProfile : Profile
    {
        public QuarryProfile()
        {
            CreateMap<QuarryDto, Quarry>();
            CreateMap<Quarry, QuarryDto>();
        }
    }
}
