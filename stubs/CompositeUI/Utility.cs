// Stand-in for the Composite UI Application Block's Utility and BuilderStrategies namespaces:
// only what CabDockableWindowWorkspace uses.
using System.Collections.Generic;

namespace Microsoft.Practices.CompositeUI.Utility
{
    /// <summary>
    /// A read-only view of a dictionary; hands on to the framework's ReadOnlyDictionary.
    /// </summary>
    public class ReadOnlyDictionary<TKey, TValue> : System.Collections.ObjectModel.ReadOnlyDictionary<TKey, TValue>
    {
        public ReadOnlyDictionary(IDictionary<TKey, TValue> dictionary)
            : base(dictionary)
        {
        }
    }
}

namespace Microsoft.Practices.CompositeUI.BuilderStrategies
{
    /// <summary>
    /// Lets the namespace import resolve; nothing in it is used.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
