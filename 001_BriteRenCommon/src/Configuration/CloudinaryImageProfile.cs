/*
 * Registers a single AutoMapper map that turns the image host's upload reply Dto into a
 * CloudinaryImage model.
 */
using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    public class CloudinaryImageProfile : Profile
    {
        public CloudinaryImageProfile()
        {
            CreateMap<CloudinaryImageDto, CloudinaryImage>();
        }
    }
}
