namespace quabeRa.Helper
{
    /// <summary>
    /// Despite the name, the values are font weights and styles, not sizes, numbered 0 to 20.
    /// </summary>
    public enum AvenirFontSize
    {
        //
        // Summary:
        //     Black
        Black = 0,
        //
        // Summary:
        //     BlackItalic
        BlackItalic = 1,
        //
        // Summary:
        //     Bold
        Bold = 2,
        //
        // Summary:
        //     BoldItalic
        BoldItalic = 3,
        //
        // Summary:
        //     ExtraBold
        ExtraBold = 4,
        //
        // Summary:
        //     ExtraBoldItalic
        ExtraBoldItalic = 5,
        //
        // Summary:
        //     ExtraLight
        ExtraLight = 6,
        //
        // Summary:
        //     ExtraLightItalic
        ExtraLightItalic = 7,
        //
        // Summary:
        //     Light
        Light = 8,
        //
        // Summary:
        //     LightItalic
        LightItalic = 9,
        //
        // Summary:
        //     Medium
        Medium = 10,
        //
        // Summary:
        //     MediumItalic
        MediumItalic = 11,
        //
        // Summary:
        //     Regular
        Regular = 12,
        //
        // Summary:
        //     RegularItalic
        RegularItalic = 13,
        //
        // Summary:
        //     SemiBold
        SemiBold = 14,
        //
        // Summary:
        //     SemiBoldItalic
        SemiBoldItalic = 15,
        //
        // Summary:
        //     Thin
        Thin = 16,
        //
        // Summary:
        //     ThinItalic
        ThinItalic = 17,
        //
        // Summary:
        //     Heavy
        Heavy = 18,
        //
        // Summary:
        //     Book
        Book = 19,
        //
        // Summary:
        //     Roman
        Roman = 20
    }

    /// <summary>
    /// The three font names passed to DroidUtilities.OverrideFonts.
    /// </summary>
    public enum FontNameEnum
    {
        Light,
        Medium,
        Regular
    }
}
