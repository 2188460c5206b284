// Replacement for the I2 Localization library: a small working stand-in written from the game's calls.
// The term table is Terms.csv next to the game's code: `Term;Lang1;Lang2...`, then one line per term.
using System;
using System.Collections.Generic;
using System.IO;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static string[] langs;
        static Dictionary<string, string[]> terms;
        static string lang;

        public static string CurrentLanguage // default: the table's first language
        {
            get { Load(); return lang; }
            set { Load(); lang = value; }
        }

        static void Load()
        {
            if (terms != null)
                return;
            terms = new Dictionary<string, string[]>();
            string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Terms.csv");
            string[] lines = File.Exists(file) ? File.ReadAllLines(file) : new[] { "Term" };
            langs = lines[0].Split(';');
            lang = langs.Length > 1 ? langs[1] : null;
            for (int i = 1; i < lines.Length; i++)
                terms[lines[i].Split(';')[0]] = lines[i].Split(';');
        }

        internal static string Get(string term)
        {
            Load();
            int i = Array.IndexOf(langs, lang);
            return i > 0 && terms.TryGetValue(term, out string[] row) && i < row.Length ? row[i] : term;
        }
    }

    public static class ScriptLocalization
    {
        // A term missing from the table comes back as itself.
        public static string Get(string term) => LocalizationManager.Get(term);
    }
}
