/*
 * Id and numeric date of a last visited shoot.
 */
namespace BriteRen.Common.Dto
{
    public class LastVisitedEventDto
    {
        public string ShootId { get; set; }
        public long ShootDate { get; set; }
    }
}
