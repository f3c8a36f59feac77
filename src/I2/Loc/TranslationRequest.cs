/*
 * Plain data carrier for a term, its text, source language code, target codes and results.
 */
namespace I2.Loc
{
    public struct TranslationRequest
    {
        public string Term;
        public string Text;
        public string LanguageCode;
        public string[] TargetLanguagesCode;
        public string[] Results;

    }
}
