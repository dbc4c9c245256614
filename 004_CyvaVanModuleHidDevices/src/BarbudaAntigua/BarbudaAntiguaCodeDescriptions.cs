using System;
using System.ComponentModel;
using System.Reflection;

namespace CyvaVan.Module.HidDevices.BarbudaAntigua
{
    public static class BarbudaAntiguaCodeDescriptions
    {
        /// <summary>
        /// Returns the Description attribute text of an enum value, falling back to its name.
        /// </summary>
        public static string GetDescription(this ValueType value)
        {
            string description = string.Empty;

            // GetField returns null for a value with no named member, such as combined flags, and
            // the name is then used.
            FieldInfo fieldInfo = value.GetType().GetField(value.ToString());
            var attribute = fieldInfo == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(fieldInfo, typeof(DescriptionAttribute));
            if (attribute != null)
            {
                description = attribute.Description;
            }
            else
            {
                description = value.ToString();
            }

            return description;
        }
    }
}
