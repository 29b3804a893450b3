using AutoMapper;
using BriteRen.Common.Dto;
using BriteRen.Common.Models;

namespace BriteRen.Common.Configuration
{
    /// <summary>
    /// The offline-notes flag is left out of the mapping.
    /// </summary>
    public class ShootProfile : Profile
    {
        public ShootProfile()
        {
            // The offline flag is kept out of member matching: AutoMapper 8 would look for
            // "UpdatedOffline" on ShootDto.Notes, and that search of LINQ's extension methods
            // throws on .NET 7 and later.
            ShouldMapProperty = property => (property.GetMethod?.IsPublic ?? false)
                                            && property.Name != nameof(Shoot.NotesUpdatedOffline);
            CreateMap<ShootDto, Shoot>()
                .ForMember(m => m.NotesUpdatedOffline, opt => opt.Ignore());
            CreateMap<NoteDto, Note>();
            CreateMap<ShootDateDto, ShootDate>();
        }
    }
}
