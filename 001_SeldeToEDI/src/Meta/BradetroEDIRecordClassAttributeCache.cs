namespace SeldeTo.EDI.Meta {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using DevFsFunctions.Logging;

    using Hierarchy;

    using Records;

    /// <summary>
    /// This class implements a cache for retrieving information about BradetroRecord classes and their prefix.
    /// </summary>
    public class BradetroEDIRecordClassAttributeCache {

        /// <summary>
        /// Maps each record prefix to every concrete record class declaring it. A set is used
        /// because several assemblies may supply a class for the same prefix.
        /// </summary>
        private Dictionary<string, HashSet<BradetroEDIRecordClassInfoItem>> _data;

        public BradetroEDIRecordClassAttributeCache() {
            _data = new Dictionary<string, HashSet<BradetroEDIRecordClassInfoItem>>();
        }

        /// <summary>
        /// Iterates about all non-abstract classes deriving from <see cref="BradetroEDIRecordBase"/> and stores those
        /// that have a <see cref="BradetroEDIRecordAttribute"/> attribute in the cache.
        /// </summary>
        /// <param name="log"></param>
        public void Init( Log log ) {
            // Clearing first means a repeated call rebuilds from the assemblies loaded at that
            // moment without keeping stale entries.
            _data.Clear();

            // Only assemblies already loaded into the current AppDomain are scanned.
            foreach( var asm in AppDomain.CurrentDomain.GetAssemblies() ) {
                foreach( var type in GetLoadableTypes( asm ) ) {
                    if(type.IsSubclassOf( typeof(BradetroEDIRecordBase) ) && !type.IsAbstract) {
                        // With inherit set to true, a subclass picks up the prefix declared on a
                        // base class.
                        var attribute = type.GetCustomAttribute<BradetroEDIRecordAttribute>(true);
                        if(attribute != null) {
                            var item = new BradetroEDIRecordClassInfoItem( type );
                            if(_data.TryGetValue( attribute.RecordPrefix, out var set )) {
                                set.Add( item );
                            } else {
                                _data.Add( attribute.RecordPrefix, new HashSet<BradetroEDIRecordClassInfoItem>() { item } );
                            }
                        } else {
                            // A concrete record class without a prefix is logged and skipped, and
                            // the scan goes on. The transaction cache throws in the same case.
                            log.Add( $"No [BradetroEDIRecordAttribute] was given for class [{type.Name}], although it derives from [CwrRecordBase]",
                                EnumLogLevel.Error, LogMsgType.Internal );
                        }

                    }
                }
            }
        }//Init()

        /// <summary>
        /// The types of the assembly that can be loaded; a type whose base lives in an assembly
        /// that is not there (a view of a UI library, say) is left out instead of failing the scan.
        /// </summary>
        internal static IEnumerable<Type> GetLoadableTypes( System.Reflection.Assembly asm ) {
            try {
                return asm.GetTypes();
            } catch(ReflectionTypeLoadException ex) {
                return ex.Types.Where( t => t != null );
            }
        }

        /// <summary>
        /// Gets the <see cref="BradetroEDIRecordClassInfoItem"/> object related to the given record identifier.
        /// </summary>
        /// <param name="recordIdentifier">Indicates the record prefix.</param>
        internal BradetroEDIRecordClassInfoItem GetInfo( string recordIdentifier ) {

            if(_data.TryGetValue( recordIdentifier, out var set )) {
                // A single candidate is returned whatever assembly it comes from.
                if(set.Count == 1) return set.ElementAt( 0 );

                // With several candidates, the first one found outside this library's assembly
                // wins, so a class from another assembly takes over the prefix. HashSet order
                // decides between two outside candidates.
                foreach(var item in set) {
                    if(item.ContainingAssembly != System.Reflection.Assembly.GetAssembly( GetType() )) return item;
                }
            }
            // Null for an unknown prefix, and also when all candidates come from this library's
            // assembly.
            return null;
        }

    }//BradetroEDIRecordClassAttributeCache

    /// <summary>
    /// Equals is not overridden, so items compare by reference and the set holds one item per
    /// scanned type.
    /// </summary>
    public class BradetroEDIRecordClassInfoItem {

        /// <summary>
        /// Retrieves the <see cref="BradetroEDIRecordAttribute"/> for the class <see cref="BradetroEDIRecordClass"/>.
        /// </summary>
        public BradetroEDIRecordAttribute BradetroEDIRecordAttribute => BradetroEDIRecordClass?.GetCustomAttribute<BradetroEDIRecordAttribute>(true);


        /// <summary>
        /// The <see cref="System.Type"/> of the class for which to store the information.
        /// </summary>
        public Type BradetroEDIRecordClass { get; private set; }

        public BradetroEDIRecordClassInfoItem(Type type) {
            // Only types with a BradetroEDIRecordAttribute, direct or inherited, are accepted, so
            // BradetroEDIRecordClass is never null after construction.
            if(type.GetCustomAttribute<BradetroEDIRecordAttribute>(true) != null)
                BradetroEDIRecordClass = type;
            else
                throw new ArgumentException( $"The type [{type?.Name}" );
        }//BradetroEDIRecordClassInfoItem()

        public System.Reflection.Assembly ContainingAssembly => this.BradetroEDIRecordClass.Assembly;

    }//BradetroEDIRecordClassInfoItem

}//Namespace SeldeTo.EDI.Meta
