/*
 * Maps a LedStripGroupMode value to one of twelve template properties, which are assigned from
 * XAML. Several modes share one template, and anything that is not a LedStripGroupMode gets null.
 */
using System.Windows.Controls;
using CyvaVan.Common.Shared.Settings.Led;
using CyvaVan.Core.ViewModels.Sensors;

namespace CyvaVan.Win7.Resources
{
    public class LedStripGroupTileTemplateSelector : DataTemplateSelector
    {
        public override System.Windows.DataTemplate SelectTemplate(
            object item,
            System.Windows.DependencyObject container)
        {
            // The item arrives boxed; null or any other type skips the switch and returns null.
            if (item is LedStripGroupMode)
            {
                // A mode with no case here, such as one added to the enum later, falls out of the
                // switch and also gets null.
                switch ((LedStripGroupMode)item)
                {
                    // These four modes share one layout, so adding a mode that needs the same
                    // controls only means adding a case label.
                    case LedStripGroupMode.RainbowWave:
                    case LedStripGroupMode.Wave:
                    case LedStripGroupMode.Cycle2Colors:
                    case LedStripGroupMode.SequentialChannel:
                        return this.RainbowWaveTemplate;

                    case LedStripGroupMode.Rainbow:
                        return this.RainbowTemplate;

                    // Pulse, MorphFade and Rain all use the ColorPulse template.
                    case LedStripGroupMode.ColorPulse:
                    case LedStripGroupMode.MorphFade:
                    case LedStripGroupMode.Rain:
                        return this.ColorPulseTemplate;

                    case LedStripGroupMode.ColorWave:
                    case LedStripGroupMode.RampUp:
                        return this.ColorWaveTemplate;

                    case LedStripGroupMode.Static:
                        return this.StaticTemplate;

                    case LedStripGroupMode.Temperature:
                        return this.TemperatureTemplate;

                    case LedStripGroupMode.Marquee:
                        return this.MarqueeTemplate;

                    case LedStripGroupMode.Sequential:
                        return this.SequentialTemplate;

                    case LedStripGroupMode.Arc:
                        return this.ArcTemplate;

                    case LedStripGroupMode.Heartbeat:
                        return this.HeartbeatTemplate;

                    case LedStripGroupMode.Pong:
                        return this.PongTemplate;

                    case LedStripGroupMode.Visor:
                        return this.VisorTemplate;
                }
            }

            return null;
        }

        /// <summary>
        /// A property left unset in XAML stays null, so the modes that map to it get no template.
        /// </summary>
        public System.Windows.DataTemplate RainbowWaveTemplate { get; set; }

        public System.Windows.DataTemplate RainbowTemplate { get; set; }

        public System.Windows.DataTemplate ColorPulseTemplate { get; set; }

        public System.Windows.DataTemplate ColorWaveTemplate { get; set; }

        public System.Windows.DataTemplate StaticTemplate { get; set; }

        public System.Windows.DataTemplate TemperatureTemplate { get; set; }

        public System.Windows.DataTemplate MarqueeTemplate { get; set; }

        public System.Windows.DataTemplate SequentialTemplate { get; set; }

        public System.Windows.DataTemplate ArcTemplate { get; set; }

        public System.Windows.DataTemplate HeartbeatTemplate { get; set; }

        public System.Windows.DataTemplate PongTemplate { get; set; }

        public System.Windows.DataTemplate VisorTemplate { get; set; }
    }
}
