using System;
using System.Linq;
using TMPro;
using UnityEngine;

namespace Garvotor.Seagulls.Game.Delivery.View.Animations
{
    /// <summary>
    /// Gives its texts the font set for the system language; without a set for that language the
    /// texts keep the font they have.
    /// </summary>
    public class FontSetterBehaviour : MonoBehaviour
    {
        [Serializable]
        public class LanguageFont
        {
            public SystemLanguage Language;
            public TMP_FontAsset Font;
        }

        public TextMeshProUGUI[] Texts;
        public LanguageFont[] Fonts;

        public void Change()
        {
            var languageFont = Fonts.FirstOrDefault(font => font.Language == Application.systemLanguage);
            if (languageFont == null)
                return;
            foreach (var text in Texts)
                text.font = languageFont.Font;
        }
    }
}
