/*
 * Index-based struct enumerator over an array: the index starts at -1, MoveNext advances it while
 * in range, and Reset rewinds it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Caldafen.PCSDK.V3
{
    public struct CaldafenReadOnlyArrayEnumerator<T> : IEnumerator<T>
    {
        private readonly T[] _items;
        private int _index;

        public CaldafenReadOnlyArrayEnumerator(T[] items)
        {
            _items = items;
            _index = -1;
        }

        public T Current => _items[_index];
        object IEnumerator.Current => Current;

        public bool MoveNext()
        {
            // At the end the index stays put, so Current keeps returning the last element; a null
            // array yields nothing.
            var newIndex = _index + 1;
            if (_items != null && newIndex < _items.Length)
            {
                _index = newIndex;
                return true;
            }

            return false;
        }

        public void Reset()
        {
            _index = -1;
        }

        public void Dispose() { }
    }
}
