// Stand-in for the UnityScript.Lang runtime library, holding only the members the game calls.
using System;
using System.Collections;

namespace UnityScript.Lang
{
    // UnityScript's dynamic Array: an untyped list that accepts nulls.
    public class Array : CollectionBase
    {
        public Array()
        {
        }

        public object this[int index]
        {
            get
            {
                return InnerList[index];
            }
            set
            {
                InnerList[index] = value;
            }
        }

        // Setting length truncates, or pads with null.
        public int length
        {
            get
            {
                return InnerList.Count;
            }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                int count = InnerList.Count;
                if (value < count)
                {
                    InnerList.RemoveRange(value, count - value);
                }
                else
                {
                    for (int i = count; i < value; i++)
                    {
                        InnerList.Add(null);
                    }
                }
            }
        }

        public void Add(object value)
        {
            InnerList.Add(value);
        }

        // Removes and returns the last element.
        public object Pop()
        {
            int last = InnerList.Count - 1;
            object value = InnerList[last];
            InnerList.RemoveAt(last);
            return value;
        }

        // Returns a new Array: this one's items, then value's items, then items.
        public Array Concat(ICollection value, params object[] items)
        {
            Array result = new Array();
            result.InnerList.AddRange(InnerList);
            if (value != null)
            {
                result.InnerList.AddRange(value);
            }
            if (items != null)
            {
                result.InnerList.AddRange(items);
            }
            return result;
        }

        // A typed array of the given element type holding the items.
        public System.Array ToBuiltin(Type type)
        {
            return InnerList.ToArray(type);
        }

        public void clear()
        {
            InnerList.Clear();
        }

        internal ArrayList Items
        {
            get
            {
                return InnerList;
            }
        }
    }

    public static class UnityRuntimeServices
    {
        // For an Array, an enumerator that remembers the current index so Update can write the
        // element back; for any other IEnumerable, its ordinary enumerator.
        public static IEnumerator GetEnumerator(object obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }
            Array array = obj as Array;
            if (array != null)
            {
                return new ArrayEnumerator(array);
            }
            IEnumerable enumerable = obj as IEnumerable;
            if (enumerable != null)
            {
                return enumerable.GetEnumerator();
            }
            throw new ArgumentException("Cannot enumerate a " + obj.GetType().FullName + ".", "obj");
        }

        // Writes newValue back at the position an Array enumerator is on; does nothing for other
        // enumerators.
        public static void Update(IEnumerator e, object newValue)
        {
            ArrayEnumerator arrayEnumerator = e as ArrayEnumerator;
            if (arrayEnumerator != null)
            {
                arrayEnumerator.Set(newValue);
            }
        }

        // Walks the live list by index, so changes to the Array while iterating never throw: the
        // loop simply ends once the index passes the current count.
        private sealed class ArrayEnumerator : IEnumerator
        {
            private readonly Array array;
            private int index = -1;
            private object current;

            public ArrayEnumerator(Array array)
            {
                this.array = array;
            }

            public object Current
            {
                get
                {
                    return current;
                }
            }

            public bool MoveNext()
            {
                ArrayList items = array.Items;
                if (index < items.Count)
                {
                    index++;
                }
                if (index < items.Count)
                {
                    current = items[index];
                    return true;
                }
                current = null;
                return false;
            }

            public void Reset()
            {
                index = -1;
                current = null;
            }

            public void Set(object value)
            {
                ArrayList items = array.Items;
                if (index >= 0 && index < items.Count)
                {
                    items[index] = value;
                }
                current = value;
            }
        }
    }
}
