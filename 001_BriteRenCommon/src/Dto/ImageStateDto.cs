/*
 * One gun's hidden flag for an image, bound by property names.
 */
namespace BriteRen.Common.Dto
{
    public class ImageStateDto
    {
        public string GunId { get; set; }
        public bool Hidden { get; set; }
    }
}
