using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// Enquiries are only sent, so the maps run from the model to the Dto.
    /// </summary>
    public class EnquiryProfile : Profile
    {
        public EnquiryProfile()
        {
            CreateMap<Enquiry, EnquiryDto>();
            CreateMap<EnquiryContact, EnquiryContactPreferenceDto>();
        }
    }
}
