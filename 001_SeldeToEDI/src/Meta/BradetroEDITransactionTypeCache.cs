namespace SeldeTo.EDI.Meta {
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using Hierarchy;

    /// <summary>
    /// This class implements a cache for retrieving transaction classes by their transaction type.
    /// </summary>
    public class BradetroEDITransactionTypeCache {

        /// <summary>
        /// Maps each transaction type to all concrete transaction classes declaring it; several
        /// classes may share one type.
        /// </summary>
        private Dictionary<string, HashSet<Type>> _data;

        public BradetroEDITransactionTypeCache() {
            _data = new Dictionary<string, HashSet<Type>>();
        }

        /// <summary>
        /// Iterates about all non-abstract classes deriving from <see cref="TransactionBase"/> and stores them
        /// by their <see cref="TransactionTypeAttribute"/> in the cache.
        /// </summary>
        public void Init() {
            // Clearing first makes a repeated call rebuild from the assemblies loaded at that
            // moment.
            _data.Clear();

            foreach( var asm in AppDomain.CurrentDomain.GetAssemblies() ) {
                foreach( var type in BradetroEDIRecordClassAttributeCache.GetLoadableTypes( asm ) ) {
                    if(type.IsSubclassOf( typeof(TransactionBase) ) && !type.IsAbstract) {
                        var attribute = type.GetCustomAttribute<TransactionTypeAttribute>( true );
                        if(attribute != null) {
                            if(_data.TryGetValue( attribute.TransactionType, out var set )) {
                                set.Add( type );
                            } else {
                                _data.Add( attribute.TransactionType, new HashSet<Type>() { type } );
                            }
                        } else {
                            // Throwing here leaves the cache partly filled: entries added before
                            // the failing type remain.
                            throw new Exception( $"No [TransactionTypeAttribute] was given for class [{type.Name}], although it derives from [TransactionBase]" );
                        }
                    }
                }
            }
        }//Init()

        /// <summary>
        /// Gets the set of <see cref="System.Type"/> objects related to the given transaction type.
        /// </summary>
        /// <param name="transactionType">Indicates the transaction type.</param>
        internal HashSet<Type> GetTypes( string transactionType ) {

            // Returns null, not an empty set, for an unknown type. The caller gets the cached set
            // itself, so changes to it affect later lookups.
            _data.TryGetValue( transactionType, out var set );
            return set;
        }

    }//BradetroEDITransactionTypeCache

}//Namespace SeldeTo.EDI.Meta
