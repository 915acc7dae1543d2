// Stands in for UnityScript.Lang.Array, UnityScript's dynamic array: a list made of its
// constructor's items.
using System.Collections.Generic;

namespace UnityScript.Lang
{
    public class Array : List<object>
    {
        public Array(params object[] items) : base(items)
        {
        }
    }
}
