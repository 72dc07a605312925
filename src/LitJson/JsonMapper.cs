#region Header
/**
 * JsonMapper.cs
 *   JSON to .Net object and object to JSON conversions.
 **/
#endregion


using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;


namespace LitJson
{
    /// <summary>
    /// With Flags, Serializing | Deserializing (value 3) means the member is ignored in both
    /// directions, and Never (0) is the empty set.
    /// </summary>
    [Flags]
    public enum JsonIgnoreWhen
    {
        Never = 0,
        Serializing = 1,
        Deserializing = 2
    }


    /// <summary>
    /// Describes one mapped member: its reflection info, its Type, whether it is a field, and in
    /// which directions it is ignored.
    /// </summary>
    internal struct PropertyMetadata
    {
        public MemberInfo Info;
        public bool       IsField;
        public Type       Type;
        public JsonIgnoreWhen IgnoreWhen;
    }


    internal struct ArrayMetadata
    {
        private Type element_type;

        /// <summary>
        /// An unset element type falls back to JsonData, so the getter never returns null even when
        /// no element type was assigned.
        /// </summary>
        public Type ElementType {
            get {
                if (element_type == null)
                    return typeof(JsonData);

                return element_type;
            }

            set { element_type = value; }
        }

        public bool IsArray;
        public bool IsList;
    }


    internal struct ObjectMetadata
    {
        private Type element_type;

        /// <summary>
        /// Same fallback as ArrayMetadata: a null element type is reported as JsonData.
        /// </summary>
        public Type ElementType {
            get {
                if (element_type == null)
                    return typeof(JsonData);

                return element_type;
            }

            set { element_type = value; }
        }

        public bool IsDictionary;
        public IDictionary<string, PropertyMetadata> Properties;
    }


    /// <summary>
    /// Each public generic delegate has an internal non-generic counterpart that works on object
    /// instead of typed values.
    /// </summary>
    internal delegate object FactoryFunc();
    public delegate T FactoryFunc<T>();

    internal delegate void ExporterFunc(object obj, JsonWriter writer);
    public delegate void ExporterFunc<T>(T obj, JsonWriter writer);


    internal delegate object ImporterFunc(object input);
    public delegate TValue ImporterFunc<TJson, TValue>(TJson input);
}
