/*
 * Class-level attribute holding one read-only boolean, which is true when built without an
 * argument and otherwise set by the caller.
 */
using System;

namespace CyvaVan.Win7.Attributes
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ShowModalWindowCloseButtonAttribute : Attribute
    {
        public ShowModalWindowCloseButtonAttribute()
        {
            this.Value = true;
        }

        public ShowModalWindowCloseButtonAttribute(bool value)
        {
            this.Value = value;
        }

        public bool Value { get; private set; }
    }
}
