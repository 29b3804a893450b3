/*
 * Guideline item with a title, description and image, bound by property names.
 */
namespace BriteRen.Common.Dto
{
    public class GuidelinesDto
    {
        public string Title { get; set; }

        public string Description { get; set; }

        public string Image { get; set; }
    }
}
