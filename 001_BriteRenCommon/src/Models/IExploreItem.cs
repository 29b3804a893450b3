/*
 * Read-only id, title, description, cover image and image list shared by implementing items.
 */
using System.Collections.Generic;

namespace BriteRen.Common.Models
{
    public interface IExploreItem
    {
        string Id { get; }
        string Title { get; }
        string Description { get; }
        string CoverImage { get; }
        ICollection<string> Images { get; }
    }
}
