using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// Search results and what two guns have in common: lists of guns, locations and shoots.
    /// </summary>
    public class SearchResultProfile : Profile
    {
        public SearchResultProfile()
        {
            CreateMap<SearchResultDto, SearchResult>();
            CreateMap<InCommonDetailsDto, InCommonDetails>();
        }
    }
}
