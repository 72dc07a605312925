#region Header
/**
 * JsonReader.cs
 *   Stream-like access to JSON text.
 **/
#endregion


using System;
using System.IO;

namespace LitJson
{
    /// <summary>
    /// None marks the absence of a value; numbers are split over two members, Natural and Real.
    /// </summary>
    public enum JsonType
    {
        None,

        Object,
        Array,
        String,
        Natural,
        Real,
        Boolean
    }


    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
