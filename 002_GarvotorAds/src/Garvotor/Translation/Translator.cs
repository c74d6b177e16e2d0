/*
 * Looks up translated strings by key, optionally filling placeholders by position, by name from a
 * map, or from mixed parameters.
 */
using Garvotor.Collections;
using System;

namespace Garvotor.Translation
{
    public interface Translator
    {
        String Translate(String key);

        String TranslateByPosition(String key, params Object[] replacements);

        String TranslateByName(String key, Map<String, Object> replacements);

        String TranslateByName(String key, MixedParams mixedParams);
    }
}
