// Stand-in for the Elegant.Ui ribbon library (a library no registry serves): theme selection.
// Windows Forms draws with system colours, so a theme is only remembered and announced.
using System;
using System.Drawing;
using Elegant.Ui.Common;

namespace Elegant.Ui
{
	public enum EmbeddedTheme { Generic, Luna, OfficeSilver, OfficeBlack, Office2010Silver, Office2010Black, Office2010Blue, Aero, VistaAero }
	public enum Product { OfficeUI }

	public delegate void ThemeChangedEventHandler(object sender, ThemeChangedEventArgs e);

	public class ThemeChangedEventArgs : EventArgs
	{
	}

	/// <summary>The colours of one skin element.</summary>
	public class Glyph
	{
		public Color BackgroundColor { get; set; }
	}

	public static class SkinManager
	{
		private static EmbeddedTheme s_Current = DefaultTheme;

		public const EmbeddedTheme DefaultTheme = EmbeddedTheme.Office2010Blue;

		public static event ThemeChangedEventHandler ThemeChanged;

		public static void LoadEmbeddedTheme(EmbeddedTheme theme, Product product)
		{
			s_Current = theme;
			if (ThemeChanged != null)
				ThemeChanged(null, new ThemeChangedEventArgs());
		}

		public static ThemeName GetCurrentThemeName(Product product)
		{
			return new ThemeName(s_Current);
		}

		public static Glyph GetGlyph(string name)
		{
			return new Glyph { BackgroundColor = SystemColors.Control };
		}
	}
}

namespace Elegant.Ui.Common
{
	public class ThemeName
	{
		public ThemeName(EmbeddedTheme theme) { EmbeddedTheme = theme; }
		public EmbeddedTheme EmbeddedTheme { get; private set; }
	}
}
