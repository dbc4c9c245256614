namespace CyvaVan.Core.ViewModels.Sensors.LedStrips
{
    /// <summary>
    /// Keeps the groups of a channel alike when one effect drives the whole channel.
    /// </summary>
    public static class LedStripChannelController
    {
        /// <summary>
        /// Gives every other group of the channel the group's settings; a silent update leaves
        /// them marked as unchanged.
        /// </summary>
        public static void OverrideChannelParameters(LedStripGroupViewModel group, bool silentUpdate = false)
        {
            foreach (LedStripGroupViewModel other in group.ParentViewModel.DialogLedStripGroups)
            {
                if (other != group)
                {
                    bool wasDirty = other.IsDirty;
                    CopyParameters(group, other);
                    if (silentUpdate)
                    {
                        other.IsDirty = wasDirty;
                    }
                }
            }
        }

        /// <summary>
        /// The mode goes last, because a new mode passes the target's settings on in turn.
        /// </summary>
        public static void CopyParameters(LedStripGroupViewModel from, LedStripGroupViewModel to)
        {
            to.DialogLedStripGroupDirection = from.DialogLedStripGroupDirection;
            to.DialogLedStripGroupSpeed = from.DialogLedStripGroupSpeed;
            to.DialogLedStripColorType = from.DialogLedStripColorType;
            to.DialogLedStripColorFirst = from.DialogLedStripColorFirst;
            to.DialogLedStripColorSecond = from.DialogLedStripColorSecond;
            to.DialogLedStripGroupMode = from.DialogLedStripGroupMode;
        }
    }
}
