using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Translation;
using Newtonsoft.Json;
using UnityEngine;

namespace Garvotor.UnityTranslationClient
{
    /// <summary>
    /// Texts by key, read from the text asset Translations/&lt;language&gt;, a JSON object of
    /// key to text. English fills every key the language does not have.
    /// </summary>
    public class UnityTranslator : Translator
    {
        private const string TextsPathFormat = "Translations/{0}";
        private const string FallbackLanguage = "english";

        private readonly Dictionary<string, string> texts;

        private UnityTranslator(Dictionary<string, string> texts)
        {
            this.texts = texts;
        }

        public static UnityTranslator Load(string language)
        {
            var texts = LoadTexts(FallbackLanguage);
            foreach (var text in LoadTexts(language))
            {
                texts[text.Key] = text.Value;
            }
            return new UnityTranslator(texts);
        }

        /// <summary>
        /// An unknown key is given back as it is.
        /// </summary>
        public string Translate(string key)
        {
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }

        public string TranslateByPosition(string key, params object[] replacements)
        {
            return string.Format(Translate(key), replacements);
        }

        /// <summary>
        /// Replaces each {name} with the value under that name.
        /// </summary>
        public string TranslateByName(string key, Map<string, object> replacements)
        {
            return ReplaceNames(Translate(key), replacements);
        }

        public string TranslateByName(string key, MixedParams mixedParams)
        {
            return string.Format(ReplaceNames(Translate(key), mixedParams.ByName), mixedParams.ByPosition);
        }

        private static string ReplaceNames(string text, Map<string, object> replacements)
        {
            foreach (var name in replacements.Keys)
            {
                text = text.Replace("{" + name + "}", Convert.ToString(replacements[name]));
            }
            return text;
        }

        private static Dictionary<string, string> LoadTexts(string language)
        {
            var asset = Resources.Load<TextAsset>(string.Format(TextsPathFormat, language));
            return asset == null
                ? new Dictionary<string, string>()
                : JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
        }
    }
}
