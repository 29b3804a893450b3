/*
 * Numeric status and boolean result, both bound by property names.
 */
namespace BriteRen.Common.Dto
{
    public class PostcodeValidator
    {
        public int Status { get; set; }
        public bool Result { get; set; }
    }
}
