// Stand-in for the UnityScript runtime's Array: only what this game's scripts call.
using System.Collections;
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array
    {
        readonly List<object> items = new List<object>();

        // A string[] binds here as the array itself, one element per string.
        public Array(params object[] items)
        {
            if (items != null)
            {
                this.items.AddRange(items);
            }
        }

        public Array(IEnumerable items)
        {
            if (items is string s)
            {
                this.items.Add(s);
                return;
            }
            foreach (var o in items)
            {
                this.items.Add(o);
            }
        }

        public object this[int index]
        {
            get => items[index];
            set => items[index] = value;
        }

        public int length => items.Count;

        public void Add(object value) => items.Add(value);
        public void Push(object value) => items.Add(value);
    }
}
