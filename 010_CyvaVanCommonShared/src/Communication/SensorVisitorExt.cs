/*
 * Lets a single reading reach any ISensorVisitor by wrapping it in a one-element array for the
 * array overload.
 */
using CyvaVan.Common.Shared.DevicesData;

namespace CyvaVan.Common.Shared.Communication
{
    public static class SensorVisitorExt
    {
        /// <summary>
        /// Visits a single reading.
        /// </summary>
        public static void Visit(this ISensorVisitor visitor, DeviceCommunicationData communicationData)
        {
            visitor.Visit(new[] { communicationData });
        }
    }
}
