using Garvotor.Translation;

namespace Garvotor.UnityTranslationClient
{
    /// <summary>
    /// Holds the translator for the language set with InitTranslator, which must run before
    /// GetTranslator.
    /// </summary>
    public static class TranslatorProvider
    {
        private static Translator translator;

        public static void InitTranslator(string language)
        {
            translator = UnityTranslator.Load(language);
        }

        public static Translator GetTranslator()
        {
            return translator;
        }
    }
}
