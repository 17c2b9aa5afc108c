/*
 * Chooses and loads an embedded skin for the Elegant.Ui controls. SetTheme resolves the Office
 * choice from the user's registry and compares the result with the skin currently loaded, as
 * mapped back by GetCurrentUsedTheme. It loads a new skin only when the two differ. SetTheme and
 * GetCurrentUsedTheme translate in opposite directions between ThemeType and EmbeddedTheme, so the
 * two mappings must be kept in step.
 */
using System;
using Microsoft.Win32;
using Elegant.Ui;

namespace Alvavex.EvteVia.Globals_and_Helpers
{
    class Theme
    {
        /// <summary>
        /// Returns true when a skin was loaded and false when the requested theme already matches.
        /// Generic, Aero and VistaAero all read back as System, so asking for System while any of
        /// them is loaded returns false and does not load Generic.
        /// </summary>
        internal static bool SetTheme(ThemeType setTheme)
        {
            ThemeType theme = setTheme;

            // OfficeTheme ermitteln
            if (theme == ThemeType.Office)
            {
                theme = GetOfficeTheme();
            }

            if (theme != GetCurrentUsedTheme())
            {
                // System, and any other value without its own case, loads the Generic skin; Office
                // never reaches here because it was resolved above.
                switch (theme)
                {
                    case ThemeType.Blue:
                        SkinManager.LoadEmbeddedTheme(EmbeddedTheme.Luna, Product.OfficeUI);
                        break;
                    case ThemeType.Silver:
                        SkinManager.LoadEmbeddedTheme(EmbeddedTheme.OfficeSilver, Product.OfficeUI);
                        break;
                    case ThemeType.Black:
                        SkinManager.LoadEmbeddedTheme(EmbeddedTheme.OfficeBlack, Product.OfficeUI);
                        break;
                    case ThemeType.Silver2010:
                        SkinManager.LoadEmbeddedTheme(EmbeddedTheme.Office2010Silver, Product.OfficeUI);
                        break;
                    case ThemeType.Black2010:
                        SkinManager.LoadEmbeddedTheme(EmbeddedTheme.Office2010Black, Product.OfficeUI);
                        break;
                    case ThemeType.Blue2010:
                        SkinManager.LoadEmbeddedTheme(EmbeddedTheme.Office2010Blue, Product.OfficeUI);
                        break;
                    default:
                        SkinManager.LoadEmbeddedTheme(EmbeddedTheme.Generic, Product.OfficeUI);
                        break;
                }
            }
            else
            {
                // Das gerade verwendete Theme ist bereits eingestellt
                return false;
            }

            return true;

        }

        /// <summary>
        /// Looks under the 14.0 key first and falls back to the 12.0 key only when the 14.0 key is
        /// absent. Under 14.0, a THEME value of 2 gives Silver2010, 3 gives Black2010 and any other
        /// number Blue2010. Under 12.0 the same numbers give Silver, Black and Blue. If neither key
        /// exists the result is Blue.
        /// </summary>
        internal static ThemeType GetOfficeTheme()
        //Returns OfficeTheme for C# based on the registry setting for color scheme.
        {
            // OfficeTheme for Office 2010 on HKEY_CURRENT_USER
            ThemeType currentTheme = ThemeType.Blue;
            RegistryKey currentUser = Registry.CurrentUser;
            var officeTheme = currentUser.OpenSubKey(@"SOFTWARE\MICROSOFT\OFFICE\14.0\COMMON");
            if (officeTheme != null)
            {
                try
                {
                    // A missing or non-integer THEME value makes the cast throw, and the catch
                    // turns that into Blue, not Blue2010, even under the 14.0 key.
                    int themeIndex = (int)officeTheme.GetValue("THEME");

                    if (themeIndex == 2)
                       currentTheme = ThemeType.Silver2010 ;
                    else if (themeIndex == 3)
                       currentTheme = ThemeType.Black2010;
                    else
                        currentTheme = ThemeType.Blue2010;
                }
                catch (Exception) {
                    //Default to blue if registry setting cannot be read.
                    currentTheme = ThemeType.Blue;
                }
            }
            else
            {
                // OfficeTheme for Office 2007 on HKEY_CURRENT_USER
                officeTheme = currentUser.OpenSubKey(@"SOFTWARE\MICROSOFT\OFFICE\12.0\COMMON");
                if (officeTheme == null)
                {
                    currentTheme = ThemeType.Blue;
                }
                else
                {
                    try
                    {
                        int themeIndex = (int)officeTheme.GetValue("THEME");

                        if (themeIndex == 2)
                            currentTheme = ThemeType.Silver;
                        else if (themeIndex == 3)
                            currentTheme = ThemeType.Black;
                        else
                            currentTheme = ThemeType.Blue;
                    }
                    catch (Exception)
                    {
                        //Default to blue if registry setting cannot be read.
                        currentTheme = ThemeType.Blue;
                    }
                }
            }
            return (currentTheme);
        }

        internal static ThemeType GetCurrentUsedTheme()
        {
            // The initial value is always replaced; if reading the current theme name throws, the
            // skin manager's default theme is mapped instead.
            EmbeddedTheme theme = EmbeddedTheme.Office2010Blue;

            try
            {
                theme = SkinManager.GetCurrentThemeName(Product.OfficeUI).EmbeddedTheme;
            }
            catch (Exception)
            {
                theme = SkinManager.DefaultTheme;
            }

            switch (theme)
            {
                case EmbeddedTheme.Luna:
                    return ThemeType.Blue;
                case EmbeddedTheme.OfficeBlack:
                    return ThemeType.Black;
                case EmbeddedTheme.OfficeSilver:
                    return ThemeType.Silver;

                case EmbeddedTheme.Office2010Black:
                    return ThemeType.Black2010;
                case EmbeddedTheme.Office2010Blue:
                    return ThemeType.Blue2010;
                case EmbeddedTheme.Office2010Silver:
                    return ThemeType.Silver2010;
                
                case EmbeddedTheme.Generic:
                    return ThemeType.System;
                case EmbeddedTheme.Aero:
                    return ThemeType.System;
                case EmbeddedTheme.VistaAero:
                    return ThemeType.System;
                // Any embedded theme not listed above reads back as Blue.
                default:
                    return ThemeType.Blue;
            }

        }
    }
}
