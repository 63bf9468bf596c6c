/*
 * Builds and keeps, per record type, a map from each public property to the FormatAttribute on it,
 * so reflection over a type runs only on the first lookup for that type. GetCache4Type fills the
 * map lazily through CreatePropertyCache.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace CwrParser.Model
{
    public class CwrRecordAttributeCache
    {
        //Key: Record's Type, Value: Specific property information and CwrFormatAttribute per type
        private Dictionary<Type, Dictionary<PropertyInfo, FormatAttribute>> _cache;

        public CwrRecordAttributeCache()
        {
            _cache = new Dictionary<Type, Dictionary<PropertyInfo, FormatAttribute>>();
        }

        /// <summary>
        /// Returns the stored map for the type, creating and storing it on the first request; later
        /// calls return that same dictionary instance.
        /// </summary>
        public Dictionary<PropertyInfo, FormatAttribute> GetCache4Type(Type type)
        {
            Dictionary<PropertyInfo, FormatAttribute> cache;
            if (!_cache.TryGetValue(type, out cache))
            {
                cache = CreatePropertyCache(type);
                _cache.Add(type, cache);
            }

            return cache;
        }

        private Dictionary<PropertyInfo, FormatAttribute> CreatePropertyCache(Type type)
        {
            var cache = new Dictionary<PropertyInfo, FormatAttribute>();

            // Properties without a FormatAttribute are left out, so a type with none yields an
            // empty map.
            foreach (var item in type.GetProperties())
            {
                var att = item.GetCustomAttribute<FormatAttribute>();

                if (att != null)
                    cache.Add(item, att);
            }

            return cache;
        }
    }
}
