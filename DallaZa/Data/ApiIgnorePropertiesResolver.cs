/*
 * Newtonsoft.Json contract resolver that leaves out every property whose JSON name is in a given
 * list, so the same object can be serialized without chosen fields.
 */
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DallaZa.Data
{
	public class ApiIgnorePropertiesResolver : DefaultContractResolver
	{
        private readonly HashSet<string> _propertiesToIgnore;

		public ApiIgnorePropertiesResolver(IEnumerable<string> propertiesToIgnore)
		{
			// Matching ignores case, so "Recipes" also hides "recipes".
			_propertiesToIgnore = new HashSet<string>(propertiesToIgnore, StringComparer.OrdinalIgnoreCase);
		}

		protected override IList<Newtonsoft.Json.Serialization.JsonProperty> CreateProperties(System.Type type, Newtonsoft.Json.MemberSerialization memberSerialization)
		{
			return base.CreateProperties(type, memberSerialization)
					.Where(p => !_propertiesToIgnore.Contains(p.PropertyName))
					.ToList();
		}
	}
}
