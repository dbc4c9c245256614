/*
 * Serializable user-interface settings. The constructor sets the defaults: Celsius, grid snapping,
 * launch at start-up, English, dark skin, medium tiles, animation on and a new MainWindowSettings.
 */
using System;

namespace CyvaVan.Common.Shared.Settings
{
	[Serializable]
	public class ClinkSettings
	{
		public ClinkSettings()
		{
			this.IsInCelcius = true;
			this.SnapToGrid = true;
			this.RunAtWindowsStartUp = true;
			this.Language = ClinkLanguage.English;
			this.Skin = Skin.Dark;
			// RgbColor ignores the top byte, so 0x00FFFFFF unpacks to white (255, 255, 255) and
			// the accent 0x00FF0000 unpacks to red (255, 0, 0).
			this.TextColor = new RgbColor(0x00FFFFFF);
			this.AccentColor = new RgbColor(0X00FF0000);
			this.SensorTileSize = TileSize.Medium;
			this.EnableMimicAnimation = true;
			this.MainWindow = new MainWindowSettings();
		}

		public bool IsInCelcius { get; set; }

		public bool SnapToGrid { get; set; }

		public bool RunAtWindowsStartUp { get; set; }

		public ClinkLanguage Language { get; set; }

		public Skin Skin { get; set; }

		public RgbColor TextColor { get; set; }

		public RgbColor AccentColor { get; set; }

		public TileSize SensorTileSize { get; set; }

		public bool EnableMimicAnimation { get; set; }

		public MainWindowSettings MainWindow { get; set; }
	}
}
