using System;

namespace TALRITIX.eHealth.IK.Model.Attributes
{
    /// <summary>
    /// The code that an enum member stands for in documents and messages.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class XmlValueAttribute : Attribute
    {
        public string Value { get; set; }
    }
}
