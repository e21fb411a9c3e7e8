/*
 * Stand-in for MahApps.Metro.Controls.MetroWindow of the MahApps.Metro library, which NuGet here
 * does not serve: a plain Window whose background and border follow the theme and accent brushes
 * that ThemeManager puts into the application's resources.
 */
using System.Windows;

namespace MahApps.Metro.Controls
{
    public class MetroWindow : Window
    {
        public MetroWindow()
        {
            // Resource references, so a later change of accent or theme shows on the open window.
            SetResourceReference(BackgroundProperty, ThemeManager.WindowBackgroundBrushKey);
            SetResourceReference(BorderBrushProperty, ThemeManager.AccentColorBrushKey);
            BorderThickness = new Thickness(1);
        }
    }
}
