/*
 * Read-only guideline entry holding a title, description and image, which ExploreProfile maps from
 * GuidelinesDto.
 */
namespace BriteRen.Common.Models
{
    public class Guidelines
    {
        public string Title { get; }
        public string Description { get; }
        public string Image { get; }

        public Guidelines(string title, string description, string image)
        {
            Title = title;
            Description = description;
            Image = image;
        }
    }
}
