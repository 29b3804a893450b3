/*
 * Registers AutoMapper maps from ImageDto to Image and ImageStateDto to ImageState by matching
 * member names.
 */
using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Transformers.Configuration
{
	public class ImageProfile : Profile
	{
		public ImageProfile()
		{
			CreateMap<ImageDto, Image>();
			CreateMap<ImageStateDto, ImageState>();
		}
	}
}
