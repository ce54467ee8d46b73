/*
 * Scores how closely two strings match on a fixed scale of 100, 85, 80, 75 or 0. CompareScore
 * lowercases both strings and strips their spaces, then tries its tiers in order: exact match, a
 * small Levenshtein distance for long enough strings, a match on one word of the second string,
 * and last a prefix match. The private distance helper first cuts the second string to the first
 * one's length, so extra trailing words in it add nothing to the distance.
 */
using System;

namespace ObvoRio.App.Helpers
{
    public static class StringExtensions
    {
        public static byte CompareScore(this string checkStr, string rightStr)
        {
            if (checkStr == null || rightStr == null)
            {
                return 0;
            }

            // Strings shorter than 3 characters score 0 even when they are identical.
            if (checkStr.Length < 3 || rightStr.Length < 3)
            {
                return 0;
            }

            checkStr = checkStr.ToLower();
            rightStr = rightStr.ToLower();


            // With spaces removed, "ali can" and "alican" count as an exact match and score 100.
            var checkJoined = checkStr.Trim().Replace(" ", "").ToLower();
            var rightJoined = rightStr.Trim().Replace(" ", "").ToLower();

            if (checkJoined == rightJoined)
            {
                return 100;
            }

            // The length limits use the joined strings, so "mehmet" against "mehmed" has 6 letters
            // each and distance 1, and scores 85.
            int distance = ComputeLevenshteinDistance(checkJoined, rightJoined);

            // Mesafe uzunluğa göre yeterince küçükse, benzerlik %85 olarak hesaplanır
            if (checkJoined.Length > 10 && rightJoined.Length > 10 && distance <= 3)
            {
                return 85;  
            }
            else if (checkJoined.Length > 7 && rightJoined.Length > 7 && distance <= 2)
            {
                return 85;  
            }
            else if (checkJoined.Length > 5 && rightJoined.Length > 5 && distance <= 1)
            {
                return 85;  
            }
            else if (rightStr.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Length > 1)
            {
                var rightStrs = rightStr.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                
                // This check and the next one together give 80 when checkJoined equals any word of
                // rightStr; a multi-word checkStr can never match, because its spaces are gone.
                if (checkJoined == rightStrs[0])
                {
                    return 80;  // İlk kelime eşleşiyorsa, benzerlik %80 olarak dönülür
                }
                else if(Array.IndexOf(rightStrs, checkJoined) > 0)
                {
                    return 80;  // Sonraki kelimelerden biri eşleşiyorsa, benzerlik %80 olarak dönülür
                }
            }

            // Example: "ahme" against "ahmet yılmaz" gets distance 0 after truncation but is too
            // short for 85 and matches no whole word, so it scores 75 here.
            if (checkJoined.Length>=4 & rightJoined.StartsWith(checkJoined))
            {
                return 75;  // Eğer buloduğumuz text daha en az 4 harfliyse ve liste içindeki isim o kelimeyle başlıyorsa %75 oranıyla getir
            }
            return 0;
        }

        // Levenshtein distance hesaplama fonksiyonu
        private static int ComputeLevenshteinDistance(string checkStr, string rightStr)
        {
            // Example: "ali" against "alican" compares "ali" with "ali" and gives 0, while a
            // shorter rightStr is left as it is.
            if (rightStr.Length > checkStr.Length)
            {
                // Eğer checkStr'dan daha uzun bir ikinci string'imiz varsa (araya başka kelimelerde girmiş olabilir) eşleşmenin bir anlamı olmaz.
                rightStr = rightStr.Substring(0, checkStr.Length);
            }

            // Cell [i, j] holds the edits needed to turn the first i characters of checkStr into
            // the first j characters of rightStr.
            var matrix = new int[checkStr.Length + 1, rightStr.Length + 1];

            // Başlangıç değerlerini ayarla
            for (int checkStri = 0; checkStri <= checkStr.Length; checkStri++)
            {
                matrix[checkStri, 0] = checkStri;
            }

            for (int rightStri = 0; rightStri <= rightStr.Length; rightStri++)
            {
                matrix[0, rightStri] = rightStri;
            }

            // Matrisin diğer hücrelerini hesaplayın
            for (int checkStri = 1; checkStri <= checkStr.Length; checkStri++)
            {
                for (int rightStri = 1; rightStri <= rightStr.Length; rightStri++)
                {
                    int cost = (rightStr[rightStri - 1] == checkStr[checkStri - 1]) ? 0 : 1;
                    // The three options are deleting a character, inserting one, or substituting
                    // one (free when the characters are equal).
                    matrix[checkStri, rightStri] = Math.Min(
                        Math.Min(matrix[checkStri - 1, rightStri] + 1, matrix[checkStri, rightStri - 1] + 1),
                        matrix[checkStri - 1, rightStri - 1] + cost);
                }
            }

            // The bottom-right cell covers both full strings.
            return matrix[checkStr.Length, rightStr.Length];
        }
    }
}
