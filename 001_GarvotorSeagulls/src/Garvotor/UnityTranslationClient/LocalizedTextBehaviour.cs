using UnityEngine;

namespace Garvotor.UnityTranslationClient
{
    /// <summary>
    /// A text component's translation key, set in the scene.
    /// </summary>
    public class LocalizedTextBehaviour : MonoBehaviour
    {
        public string Key;

        public string GetLocalizedText()
        {
            return TranslatorProvider.GetTranslator().Translate(Key);
        }
    }
}
