// Stands in for System.Management's ManagementBaseObject, ManagementObject and PropertyData: a WMI object's properties by name.
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementBaseObject
    {
        internal ManagementBaseObject(IReadOnlyDictionary<string, PropertyData> properties)
        {
            this.Properties = properties;
        }

        public IReadOnlyDictionary<string, PropertyData> Properties { get; }

        public object GetPropertyValue(string propertyName)
        {
            // An unknown name throws KeyNotFoundException here, where System.Management throws
            // ManagementException.
            return this.Properties[propertyName].Value;
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal ManagementObject(IReadOnlyDictionary<string, PropertyData> properties) : base(properties)
        {
        }
    }

    public class PropertyData
    {
        internal PropertyData(object value)
        {
            this.Value = value;
        }

        public object Value { get; }
    }
}
