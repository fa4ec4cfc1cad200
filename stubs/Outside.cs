// Stand-ins for the outside code the scripts name besides the engine: UnityScript's runtime
// Array, the Boo runtime's namespace, and the AdMob banner plug-in (an ad service: no ad is shown).
using System.Collections.Generic;

namespace UnityScript.Lang
{
    // A growable list of boxed values.
    public class Array
    {
        readonly List<object> items = new List<object>();

        public int length => items.Count;

        // Setting the index just past the end appends.
        public object this[int index]
        {
            get => items[index];
            set
            {
                while (items.Count <= index) items.Add(null);
                items[index] = value;
            }
        }

        public void Push(object value) => items.Add(value);

        public static implicit operator Array(object[] values)
        {
            Array a = new Array();
            a.items.AddRange(values);
            return a;
        }
    }
}

namespace Boo.Lang.Runtime
{
    internal static class RuntimeNamespace { }
}

public static class AdBannerObserver
{
    public static void Initialize(int publisherPosition) { }
}
