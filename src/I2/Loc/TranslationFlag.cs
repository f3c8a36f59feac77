/*
 * Byte flags; AutoTranslated_All is 255, so it sets every bit, including Normal and Touch.
 */
using System;

namespace I2.Loc
{
    [Flags]
    public enum TranslationFlag : byte
    {
        AutoTranslated_Normal = 1,
        AutoTranslated_Touch = 2,
        AutoTranslated_All = 255
    }
}
