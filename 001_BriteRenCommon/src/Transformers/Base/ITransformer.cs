/*
 * Two-way mapping between a transferred type and a persisted type, for single values and for
 * sequences, with the overload chosen by argument type.
 */
using System.Collections.Generic;

namespace BriteRen.Common.Transformers.Base
{
    public interface ITransformer<TTransferred, TPersisted>
    {
        TTransferred Transform(TPersisted persisted);
        TPersisted Transform(TTransferred transferred);

        IEnumerable<TPersisted> Transform(IEnumerable<TTransferred> transferred);
        IEnumerable<TTransferred> Transform(IEnumerable<TPersisted> persisted);
    }
}
