/*
 * Stand-in for the theme part of the MahApps.Metro library, which NuGet here does not serve: the
 * accents and app themes that LEDControlApp names, and the calls that put their colours into an
 * application's resources.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace MahApps.Metro
{
    public enum Theme
    {
        Light,
        Dark
    }

    public class Accent
    {
        public Accent(string name, Color color)
        {
            Name = name;
            Color = color;
        }

        public string Name { get; private set; }

        public Color Color { get; private set; }
    }

    public class AppTheme
    {
        public AppTheme(string name, Color background, Color foreground)
        {
            Name = name;
            Background = background;
            Foreground = foreground;
        }

        public string Name { get; private set; }

        public Color Background { get; private set; }

        public Color Foreground { get; private set; }
    }

    public static class ThemeManager
    {
        public const string AccentColorBrushKey = "AccentColorBrush";

        public const string WindowBackgroundBrushKey = "WindowBackgroundBrush";

        public static readonly IList<Accent> DefaultAccents = new List<Accent>
        {
            new Accent("Blue", Color.FromRgb(0x1B, 0xA1, 0xE2)),
            new Accent("Orange", Color.FromRgb(0xFA, 0x68, 0x00)),
            new Accent("Green", Color.FromRgb(0x60, 0xA9, 0x17)),
            new Accent("Red", Color.FromRgb(0xE5, 0x14, 0x00)),
        }.AsReadOnly();

        private static readonly IList<AppTheme> AppThemes = new List<AppTheme>
        {
            new AppTheme("BaseLight", Colors.White, Colors.Black),
            new AppTheme("BaseDark", Color.FromRgb(0x25, 0x25, 0x25), Colors.White),
        };

        public static IEnumerable<Accent> Accents
        {
            get { return DefaultAccents; }
        }

        public static AppTheme GetAppTheme(string name)
        {
            foreach (AppTheme appTheme in AppThemes)
            {
                if (appTheme.Name == name)
                {
                    return appTheme;
                }
            }
            return null;
        }

        public static void ChangeTheme(Application app, Accent accent, Theme theme)
        {
            ChangeAppStyle(app, accent, GetAppTheme("Base" + theme));
        }

        public static void ChangeAppStyle(Application app, Accent accent, AppTheme theme)
        {
            // Assigning by key replaces what an earlier call put there.
            app.Resources[AccentColorBrushKey] = new SolidColorBrush(accent.Color);
            app.Resources[WindowBackgroundBrushKey] = new SolidColorBrush(theme.Background);
            // The labels' and radio buttons' default styles read their text colour from this key.
            app.Resources[SystemColors.ControlTextBrushKey] = new SolidColorBrush(theme.Foreground);
        }
    }
}
