/*
 * Parses Turkish speech-to-text output into a list of names with scores. ExtractNamesAndScores
 * lowercases the text, has ReplaceNumbers turn spoken number words into digits, then turns every
 * run of words followed by one or two numbers into a PersonScore. ReplaceNumbers works in a set
 * order: joined tens-and-units words, lone tens, lone units, hundred and zero, space collapsing,
 * then joining adjacent tens and units digits. An empty result or any exception is sent to the
 * event log service, and exceptions are rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ObvoRio.App.Helpers
{
    public class TextToListHelper
    {
        /// <summary>
        /// Each helper instance creates its own log service; nothing injects it.
        /// </summary>
        private IEventLogHttpService _eventLogHttpService = new EventLogHttpService();

        private async Task<StringBuilder> ReplaceNumbers(StringBuilder stt)
        {

            var tensNames = new List<string> { "on", "yirmi", "otuz", "kırk", "elli", "atmış", "altmış", "yetmiş", "seksen", "doksan" };
            // Both spellings "atmış" and "altmış" map to 60, so the two lists line up index by
            // index.
            var tensValues = new List<int> { 10, 20, 30, 40, 50, 60, 60, 70, 80, 90 };

            var unitsNames = new List<string> { "bir", "iki", "üç", "dört", "beş", "altı", "yedi", "sekiz", "dokuz" };
            var unitsValues = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9 };

            for (int i = 0; i < tensNames.Count; i++)
            {
                for (int j = 0; j < unitsNames.Count; j++)
                {
                    // A plain substring replace with no word boundaries, so "yirmibeş" becomes
                    // "25"; it runs first, before the lone tens word inside it could be replaced.
                    stt.Replace($"{tensNames[i]}{unitsNames[j]}", $"{tensValues[i] + unitsValues[j]}");
                }
            }

            // Kalan onlar basamağı kelimelerini eşdeğer sayılarla değiştir
            for (int i = 0; i < tensNames.Count; i++)
            {
                stt = RegexReplace(stt, @"\b" + tensNames[i] + @"\b", tensValues[i].ToString());
            }

            // Kalan unitsNames kelimelerini eşdeğer unitsValues değerleriyle değiştir
            for (int i = 0; i < unitsNames.Count; i++)
            {
                // The leading space keeps a unit apart from a tens digit before it, so "yetmiş üç"
                // becomes "70  3" and is joined into "73" further down.
                stt = RegexReplace(stt, @"\b" + unitsNames[i] + @"\b", $" {unitsValues[i]}");
            }

            stt =  RegexReplace(stt, @"\byüz\b", "100");
            stt = RegexReplace(stt, @"\bsıfır\b", "0");

            // Each pass turns a run of n spaces into ceil(n/2), so five passes reduce runs of up
            // to 32 spaces to one (32, 16, 8, 4, 2, 1).
            stt.Replace("  ", " ");
            stt.Replace("  ", " ");
            stt.Replace("  ", " ");
            stt.Replace("  ", " ");
            stt.Replace("  ", " ");

            // This must come after the space collapsing, because the join pattern expects exactly
            // one space.
            for (int i = 10; i <= 90; i = i + 10)
            {
                for (int y = 1; y <= 9; y++)
                {
                    // Joins a spoken tens and units pair, for example "70 3" becomes "73". It only
                    // matches two whole numbers next to each other with a single space, so "40 90"
                    // stays two numbers.
                    stt = RegexReplace(stt, $@"\b{i} {y}\b", (i+y).ToString());
                }
            }
            return stt;

        }
        public async Task<List<PersonScore>> ExtractNamesAndScores(StringBuilder input)
        {
            // The text is kept before lowercasing so the log detail shows what was received.
            string orijinalText = input.ToString();
            try
            {
                // Lowercasing lets the case-sensitive StringBuilder replacements in ReplaceNumbers
                // match the lowercase word lists.
                input = new StringBuilder(input.ToString().ToLower());
                input = await ReplaceNumbers(input);
                var result = new List<PersonScore>();

                // Group 1 takes letter words separated by single whitespace, group 2 the first
                // number and group 3 an optional second one; "ali veli 5 90" yields name "ali
                // veli" and score 90.
                var pattern = new Regex(@"([a-zA-ZğüşöçıİĞÜŞÖÇ]+(?:\s[a-zA-ZğüşöçıİĞÜŞÖÇ]+)*)\s(\d+)(?:\s(\d+))?", RegexOptions.IgnoreCase);
                var matches = pattern.Matches(input.ToString());

                foreach (Match match in matches)
                {
                    var fullName = match.Groups[1].Value;
                    var firstScore = int.Parse(match.Groups[2].Value);

                    // İkinci sayı varsa onu, yoksa ilk sayıyı skor olarak kullan
                    var score = match.Groups[3].Success ? int.Parse(match.Groups[3].Value) : firstScore;

                    result.Add(new PersonScore { FullName = fullName, Score = score });
                }

                if (!result.Any())
                {
                    _eventLogHttpService.SendLogAsync($"Liste algılanmadı",
                        ErrorType.STTParsing,
                        AppName.Desktop,
                        7,
                        2,
                        "orijinalText:" + orijinalText);
                }


                return result;
            }
            catch (Exception ex)
            {
                _eventLogHttpService.SendLogAsync("ExtractNamesAndScores hatası",
                    ErrorType.STTParsing,
                    AppName.Desktop,
                    6,
                    2,
                    "orijinalText:" + orijinalText, ex);
                // A bare throw rethrows with the original stack trace once the failure has been
                // logged.
                throw;
            }
        }

        /// <summary>
        /// It returns a new builder instead of changing the input, so callers must assign the
        /// result, unlike StringBuilder.Replace, which changes the builder in place.
        /// </summary>
        private StringBuilder RegexReplace(StringBuilder input, string pattern, string replacement)
        {
            // input içindeki metni regex pattern'e göre replacement ile değiştiriyoruz
            return new StringBuilder(Regex.Replace(input.ToString(), pattern, replacement, RegexOptions.IgnoreCase));
        }
    }
}
