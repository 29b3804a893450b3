/*
 * Wraps one long shoot date, bound by the name Date.
 */
namespace BriteRen.Common.Dto
{
    public class ShootDateDto
    {
        public long Date { get; set; }
    }
}
