/*
 * Checks text formatting, sprite lookup, language switching and CSV import against a manager
 * holding English, French and German and a "Greeting" asset with English and French entries. Every
 * test gets a fresh fixture from the constructor, and the change event writes into the shared
 * changes list.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Welnoria.Events;
using Welnoria.Localization;
using Welnoria.Modules.Import;
using Xunit;
using Data = Welnoria.Localization.Localization.LocalizedData;

namespace Game.Tests.Welnoria
{
    public class LocalizationTests : WelnoriaTest
    {
        readonly LocalizationManager manager;
        readonly Localization greeting;
        /// <summary>
        /// Each language change event appends its currentLanguage here, in order, so tests can
        /// assert the exact sequence of switches.
        /// </summary>
        readonly List<string> changes = new List<string>();

        public LocalizationTests()
        {
            var onChange = Asset<LocalizationEvents>();
            onChange.RegisterListener(d => changes.Add(d.currentLanguage));
            manager = Asset<LocalizationManager>("LocalizationManager", m =>
            {
                m.languages = new List<LocalizationManager.Languages>
                {
                    new LocalizationManager.Languages { language = "English", iso = "en" },
                    new LocalizationManager.Languages { language = "French", iso = "fr" },
                    new LocalizationManager.Languages { language = "German", iso = "de" },
                };
                // English is the default that a failed language lookup reverts to, as the second
                // test shows.
                Set(m, "_defaultLanguage", "English");
                m.currentLanguage = "English";
                m.OnLanguageChange = onChange;
            });
            // Greeting deliberately lacks a German entry, while the manager does know German.
            greeting = Asset<Localization>("Greeting", l => l.localizedData = new List<Data>
            {
                new Data { language = "English", iso = "en", localizedString = "Hello {0}", localizedSprite = NewSprite() },
                new Data { language = "French", iso = "fr", localizedString = "Bonjour {0}", localizedSprite = NewSprite() },
            });
        }

        static Sprite NewSprite() => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);

        [Fact]
        public void TextAndAssetsAreGivenForTheCurrentLanguage()
        {
            // Lookups run after the first engine frame has stepped.
            StartGame();

            Assert.Equal("Hello Ada", greeting.GetLocalizedText("Ada"));
            // The dictionary key is the literal "{0}" token in the stored string, and its value
            // replaces it, so "Hello {0}" becomes "Hello Ada".
            Assert.Equal("Hello Ada", manager.GetLocalizedText("Greeting", new Dictionary<string, object> { ["{0}"] = "Ada" }));
            Assert.Equal("Hello Bob", manager.GetLocalizedText(greeting.guid, typeof(Localization), new Dictionary<string, object> { ["{0}"] = "Bob" }));
            Assert.Same(greeting.localizedData[0].localizedSprite, greeting.GetLocalizedSprite());
            manager.SetLanguage("French");
            Assert.Same(greeting.localizedData[1].localizedSprite, manager.GetLocalizedSprite("Greeting", typeof(Localization)));
            Assert.Equal("Bonjour Ada", manager.GetLocalizedText("Greeting", new Dictionary<string, object> { ["{0}"] = "Ada" }));
            // A key with no matching asset comes back unchanged as the text.
            Assert.Equal("Nope", manager.GetLocalizedText("Nope"));
            // An asset with no localized data yields an empty string rather than failing.
            Assert.Equal("", Asset<Localization>("Empty").GetLocalizedText());
        }

        [Fact]
        public void LanguageIsChosenByNameOrIsoAndFallsBackToTheDefault()
        {
            Assert.True(manager.SetLanguage("French"));
            Assert.Equal("fr", manager.currentISO);
            Assert.True(manager.SetLanguageByISO("de"));
            Assert.Equal("German", manager.currentLanguage);
            // A rejected name still changes language: it falls back to English, which raises a
            // third event, giving French, German, English.
            Assert.False(manager.SetLanguage("Klingon"));

            Assert.Equal("English", manager.currentLanguage);
            Assert.Equal(new[] { "French", "German", "English" }, changes);
            Set(manager, "_defaultLanguage", "Latin");
            // When the default itself is unknown, the call fails and the current language stays
            // English.
            Assert.False(manager.SetLanguage("Klingon"));
            Assert.Equal("English", manager.currentLanguage);
        }

        [Fact]
        public void CsvEntryFillsTheTextOfExistingLanguages()
        {
            // Spanish has no existing entry, so it is dropped; results follow the order of
            // localizedData, not the CSV columns, hence "Hi" before "Salut".
            greeting.ConvertFromCSV(new WelnoriaCSVConverter.Entry
            {
                fields = { "Key", "Type", "French", "Spanish", "English" },
                types = { "Key", "Localization", "Language", "Language", "Language" },
                values = { "Greeting", "Text", "Salut", "Hola", "Hi" },
            });

            Assert.Equal(new[] { "Hi", "Salut" }, greeting.localizedData.Select(d => d.localizedString));
        }
    }
}
