namespace SeldeTo.EDI.Meta {
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    /// <summary>
    /// This class implements a cache for retrieving information about BradetroRecord attributes in a class.
    /// </summary>
    public class BradetroEDIRecordAttributeCache {
        /// <summary>
        /// Keyed by type, then by property, so each type is reflected only once per cache instance.
        /// </summary>
        private Dictionary<Type,Dictionary<PropertyInfo,BradetroEDIRecordAttributeCollection>> _cache;

        public BradetroEDIRecordAttributeCache() {
            _cache = new Dictionary<Type, Dictionary<PropertyInfo, BradetroEDIRecordAttributeCollection>>();

        }//BradetroEDIRecordAttributeCache()

        public Dictionary<PropertyInfo, BradetroEDIRecordAttributeCollection> GetCache4Type(Type type) {
            // Built on the first request for a type; later calls return the same dictionary
            // instance.
            if(!_cache.TryGetValue( type, out var cache )) {
                cache = CreatePropertyCache( type );
                _cache.Add( type, cache );
            }
            return cache;
        }

        private Dictionary<PropertyInfo, BradetroEDIRecordAttributeCollection> CreatePropertyCache(Type type) {
            var result = new Dictionary<PropertyInfo,BradetroEDIRecordAttributeCollection>();

            // Only public properties are scanned. Properties without a StringPositionAttribute are
            // not record fields and are left out.
            foreach(var prop in type.GetProperties()) {

                var stringPositionAttribute = prop.GetCustomAttribute<StringPositionAttribute>();
                if(stringPositionAttribute != null) {

                    var attributes = new BradetroEDIRecordAttributeCollection();

                    attributes.StringPosition = stringPositionAttribute;
                    // Mandatory, DataType and DefaultFormat stay null when their attribute is
                    // absent, so readers must check for null.
                    attributes.Mandatory = prop.GetCustomAttribute<MandatoryAttribute>();
                    attributes.DataType = prop.GetCustomAttribute<DataTypeAttribute>();
                    attributes.DefaultFormat = prop.GetCustomAttribute<DefaultFormatAttribute>();

                    result.Add( prop, attributes );
                }
            }
            return result;
        }//CreatePropertyCache()

    }//BradetroEDIRecordAttributeCache

    /// <summary>
    /// Holds the attributes of one positioned property. When the cache builds it, StringPosition
    /// is always set; DataType is null for a field without [DataType].
    /// </summary>
    public class BradetroEDIRecordAttributeCollection {
        public StringPositionAttribute StringPosition{ get; set; }

        public DataTypeAttribute DataType { get; set; }

        public MandatoryAttribute Mandatory { get; set; }

        public DefaultFormatAttribute DefaultFormat {get; set;}

    }//BradetroEDIRecordAttributeCollection

}//Namespace SeldeTo.EDI.Meta
