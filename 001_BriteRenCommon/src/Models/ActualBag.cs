using System.Collections.Generic;
using System.Linq;

namespace BriteRen.Common.Models
{
    public class ActualBag
    {
        public List<Quarry> Quarry { get; }

        /// <summary>
        /// The total shot: the counts of every quarry added up.
        /// </summary>
        public int ActualCount => Quarry?.Sum(quarry => quarry.ActualCount) ?? 0;

        public ActualBag(List<Quarry> quarry)
        {
            Quarry = quarry;
        }
    }
}
