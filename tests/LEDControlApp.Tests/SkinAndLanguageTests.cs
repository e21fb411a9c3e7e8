/*
 * Checks how GuiSkinInfo and MultiLanguagePath turn the Color, Type and Lang values under the app
 * center key into a skin colour, a motherboard type and a language code. The tests also cover what
 * each falls back to and which language codes flow right to left. The helpers build a new object
 * on every call, so each read sees the registry exactly as the test has just set it.
 */
using System.Globalization;
using System.Threading;
using Xunit;

namespace LEDControlApp.Tests
{
    public class SkinAndLanguageTests : CleanRegistry
    {
        private static GuiSkinColor SkinColor()
        {
            GuiSkinColor color;
            new GuiSkinInfo().GetColor(out color);
            return color;
        }

        private static string Language()
        {
            string language;
            new MultiLanguagePath().GetLanguage(out language);
            return language;
        }

        [Fact]
        public void ColorValuePicksTheSkin()
        {
            // Written as a DWORD holding the enum's number.
            SetValue(AppCenterKey, "Color", (int)GuiSkinColor.Red);

            Assert.Equal(GuiSkinColor.Red, SkinColor());
        }

        [Fact]
        public void MissingOrUnusableColorGivesBlue()
        {
            // The key was cleared by the constructor, so there is no Color value at all.
            Assert.Equal(GuiSkinColor.Blue, SkinColor());

            // A string where a number is expected is not usable and also gives Blue.
            SetValue(AppCenterKey, "Color", "red");
            Assert.Equal(GuiSkinColor.Blue, SkinColor());

            // NumberFields + 1 lies past the enum's range, so it is rejected as well.
            SetValue(AppCenterKey, "Color", (int)GuiSkinColor.NumberFields + 1);
            Assert.Equal(GuiSkinColor.Blue, SkinColor());
        }

        [Theory]
        [InlineData("OC", MotherboardProductType.Overclock)]
        [InlineData("GM", MotherboardProductType.Gaming)]
        [InlineData("NRM", MotherboardProductType.Standard)]
        public void TypeValueMapsTheMotherboardType(string value, MotherboardProductType expected)
        {
            SetValue(AppCenterKey, "Type", value);
            MotherboardProductType type;

            new GuiSkinInfo().GetMotherboardType(out type);

            Assert.Equal(expected, type);
        }

        [Fact]
        public void LangValuePicksASupportedLanguageElseEnglish()
        {
            // CHT is returned as stored, while XYZ is not a supported code and falls back to ENG.
            SetValue(AppCenterKey, "Lang", "CHT");
            Assert.Equal("CHT", Language());

            SetValue(AppCenterKey, "Lang", "XYZ");
            Assert.Equal("ENG", Language());
        }

        [Theory]
        [InlineData("de-DE", "GER")]
        [InlineData("zh-SG", "CHS")]
        public void WithoutLangTheCurrentCultureDecides(string cultureName, string expected)
        {
            // The culture is saved and restored in finally, so a failing assert cannot leave a
            // changed culture for later tests.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // No Lang value is set, so the thread's culture picks the code: de-DE gives GER,
                // zh-SG gives CHS.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(cultureName);

                Assert.Equal(expected, Language());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Theory]
        [InlineData("ARA", true)]
        [InlineData("per", true)]
        [InlineData("ENG", false)]
        public void OnlyArabicAndPersianFlowRightToLeft(string language, bool expected)
        {
            // The lowercase "per" also counts, so the check ignores case.
            Assert.Equal(expected, new MultiLanguagePath().IsFlowDirectionRightToLeft(language));
        }
    }
}
