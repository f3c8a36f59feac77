// Plain stand-in for I2 Localization's LocalizationManager: one English text per term, read from
// Resources/I2Languages.json ({ "term": "text", ... }). A missing term is logged and answered
// with the term itself.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static Dictionary<string, string> terms;

        static Dictionary<string, string> Terms
        {
            get
            {
                if (terms == null)
                {
                    string file = Path.Combine(UnityEngine.Resources.Root, "I2Languages.json");
                    terms = File.Exists(file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file))
                        : new Dictionary<string, string>();
                }
                return terms;
            }
        }

        public static string GetTranslation(string term)
        {
            if (term != null && Terms.TryGetValue(term, out var text)) return text;
            UnityEngine.Debug.LogError("I2: no translation for term " + term);
            return term;
        }

        public static string GetTermTranslation(string term) => GetTranslation(term);
    }
}
