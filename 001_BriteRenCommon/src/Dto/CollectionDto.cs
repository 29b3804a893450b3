/*
 * Generic page of results: Contents plus the Count and Offset values sent with it.
 */
using System.Collections.Generic;

namespace BriteRen.Common.Dto
{
    public class CollectionDto<TCollectionType>
    {
        public int Count { get; set; }
        public int Offset { get; set; }
        public ICollection<TCollectionType> Contents { get; set; }
    }
}
