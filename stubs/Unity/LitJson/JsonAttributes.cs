// Stand-in for the LitJson fork's member attributes: [JsonIgnore] leaves a member out of JSON, [JsonInclude] takes in a non-public one.
using System;

namespace LitJson
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIgnoreAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class JsonIncludeAttribute : Attribute
    {
    }
}
