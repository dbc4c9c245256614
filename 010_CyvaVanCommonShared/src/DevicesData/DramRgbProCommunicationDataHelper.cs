/*
 * Builds the byte payload of a DramRgbPro LED command from the general settings, the extra
 * settings and the LED strip groups. It fills a DramRgbProSetLedSettings with IsAll and
 * Brightness. When there is at least one group, it adds either one entry for the first group or
 * one entry per group, then the down mask, and serializes the result with ToBytes. Each group's
 * fields are converted by DramRgbProDataParser, which needs the effect type before the other
 * values.
 */
using System.Collections.Generic;
using CyvaVan.Common.Shared.Settings.Led;

namespace CyvaVan.Common.Shared.DevicesData
{
    public static class DramRgbProCommunicationDataHelper
    {
        #region Public methods

        public static byte[] CreateCommunicationData(LedStripGeneralSettings generalSettings,
            DramRgbProLedStripExtraSettings extraSettings, List<LedStripGroup> groups)
        {
            var setLedSettings = new DramRgbProSetLedSettings
            {
                IsAll = extraSettings.IsAll,
                Brightness = generalSettings.Brightness,
            };

            // With an empty group list, neither slot settings nor DownMask is set, so only IsAll
            // and Brightness are filled before serialization.
            if (groups.Count > 0)
            {
                if (setLedSettings.IsAll)
                {
                    // In IsAll mode only groups[0] is read and any further groups are ignored;
                    // this single entry gets 0xFF as its slot index instead of a real slot number.
                    setLedSettings.AllSettings = CreateSingleSettings(groups[0], 0xFF);
                }
                else
                {
                    setLedSettings.SlotSettings = CreateMultipleSettings(groups);
                }
                setLedSettings.DownMask = extraSettings.DownMask;
            }

            return setLedSettings.ToBytes();
        }
        #endregion Public methods

        #region Private methods

        private static List<DramRgbProSingleLedSettings> CreateMultipleSettings(List<LedStripGroup> groups)
        {
            var result = new List<DramRgbProSingleLedSettings>();
            // Slots are numbered in list order by post-increment, so groups [A, B, C] get slot
            // indexes 0, 1 and 2.
            byte slotIndex = 0;
            foreach (var group in groups)
            {
                result.Add(CreateSingleSettings(group, slotIndex++));
            }
            return result;
        }

        private static DramRgbProSingleLedSettings CreateSingleSettings(LedStripGroup group, byte slotIndex)
        {
            // The effect type is parsed first because the color mode, direction and speed
            // conversions each take it as an input.
            var effectType = DramRgbProDataParser.Parse(group.Mode);
            var singleLedSetting = new DramRgbProSingleLedSettings
            {
                SlotIndex = slotIndex,
                EffectType = effectType,
                ColorMode = DramRgbProDataParser.Parse(group.ColorType, effectType),
                Direction = DramRgbProDataParser.Parse(group.Direction, effectType),
                Speed = DramRgbProDataParser.Parse(group.Speed, effectType),
                FirstColor = group.ColorFirst,
                SecondColor = group.ColorSecond,
            };
            return singleLedSetting;
        }
        #endregion Private methods
    }
}
