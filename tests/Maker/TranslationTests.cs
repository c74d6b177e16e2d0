/*
 * Tests translation after TranslatorProvider.InitTranslator has picked a language: positional and
 * named placeholders, fallback to English for an unknown language, an unknown key returned
 * unchanged, and LocalizedDynamicText writing formatted text into the Text component on its
 * GameObject. Each test calls InitTranslator first because the provider's translator is shared by
 * all tests.
 */
using System;
using System.Collections.Generic;
using Functional.Maybe;
using Garvotor.Collections;
using Garvotor.Seagulls.Generic;
using Garvotor.Translation;
using Garvotor.UnityTranslationClient;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Garvotor.Tests.Maker
{
    public class TranslationTests
    {
        [Fact]
        public void TranslatesAKeyAndGivesBackAnUnknownOne()
        {
            TranslatorProvider.InitTranslator("english");
            var translator = TranslatorProvider.GetTranslator();

            // With 5 as the only positional argument, the English text for "goal_coins" becomes
            // "Collect 5 coins".
            Assert.Equal("Collect 5 coins", translator.TranslateByPosition("goal_coins", 5));
            // A key with no entry comes back as the key itself rather than throwing.
            Assert.Equal("no_such_key", translator.Translate("no_such_key"));
        }

        [Fact]
        public void AnUnknownLanguageFallsBackToEnglish()
        {
            TranslatorProvider.InitTranslator("klingon");

            Assert.Equal("Goal completed!", TranslatorProvider.GetTranslator().Translate("goal_completed"));
        }

        [Fact]
        public void NamedAndPositionalReplacementsMix()
        {
            TranslatorProvider.InitTranslator("english");
            var byName = new Names { ["who"] = "Willy" };

            // The literal template is formatted here, not a key. {who} is filled from the map and
            // {0} from the array, giving "Willy ran 12 m".
            var text = TranslatorProvider.GetTranslator().TranslateByName("{who} ran {0} m", new MixedParams(new object[] { 12 }, byName));

            Assert.Equal("Willy ran 12 m", text);
        }

        [Fact]
        public void LocalizedDynamicTextFormatsTheTextOfItsKey()
        {
            Engine.Reset();
            TranslatorProvider.InitTranslator("english");
            var label = new GameObject("label");
            var text = label.AddComponent<Text>();
            var localized = label.AddComponent<LocalizedDynamicText>();
            localized.Key = "goal_distance";

            // UpdateDisplay(100) formats the text of Key "goal_distance" with 100 and writes the
            // result, "Run 100 m", into the sibling Text component.
            localized.UpdateDisplay(100);

            Assert.Equal("Run 100 m", text.text);
        }

        /// <summary>
        /// A Dictionary that is also a Map, so it can be passed as the named parameters. Only Keys,
        /// IsEmpty, Put and Size are implemented; Get and Remove throw NotSupportedException.
        /// </summary>
        private class Names : Dictionary<string, object>, Map<string, object>
        {
            /// <summary>
            /// The explicit Map.Keys forwards to the Dictionary's own Keys collection.
            /// </summary>
            IEnumerable<string> Map<string, object>.Keys => Keys;
            public bool IsEmpty() => Count == 0;
            Maybe<object> Map<string, object>.Get(string key) => throw new NotSupportedException();
            public void Put(string key, object value) => this[key] = value;
            Maybe<object> Map<string, object>.Remove(string key) => throw new NotSupportedException();
            public int Size() => Count;
        }
    }
}
