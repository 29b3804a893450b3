/*
 * Wraps an IMapper to convert between a transferred and a persisted type in both directions. A
 * null object maps to null without calling the mapper, and the sequence overloads reuse the
 * single-object ones, so null elements stay null.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;

namespace BriteRen.Common.Transformers.Base
{
	public class Transformer<TTransferred, TPersisted> : ITransformer<TTransferred, TPersisted>
		where TTransferred : class
		where TPersisted : class
	{
		IMapper _mapper;

		public Transformer(IMapper mapper)
		{
			_mapper = mapper;
		}

		public TTransferred Transform(TPersisted persisted)
		{
			return persisted == null ? null : _mapper.Map<TTransferred>(persisted);
		}

		public TPersisted Transform(TTransferred transferred)
		{
			return transferred == null ? null : _mapper.Map<TPersisted>(transferred);
		}

		/// <summary>
		/// Select is lazy: nothing is mapped until the result is enumerated, and each enumeration
		/// maps again.
		/// </summary>
		public IEnumerable<TPersisted> Transform(IEnumerable<TTransferred> transferred)
		{
			return transferred.Select(Transform);
		}

		public IEnumerable<TTransferred> Transform(IEnumerable<TPersisted> persisted)
		{
			return persisted.Select(Transform);
		}
	}
}
