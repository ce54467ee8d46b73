/*
 * Tests the parsing of spoken text: TextToListHelper splits a transcript into name and score
 * pairs, and CompareScore rates a spoken name against a roster name in fixed bands.
 */
using System.Text;
using System.Threading.Tasks;
using ObvoRio.App.Helpers;
using Xunit;

namespace ObvoRio.App.Tests
{
    public class TextToListHelperTests
    {
        [Fact]
        public async Task ExtractNamesAndScores_ReadsNumberWordsAndTakesTheSecondNumber()
        {
            // Names come back lower-cased. "yetmiş üç" gives 73, "seksenbeş" written as one word
            // gives 85, and "kırk doksan" keeps the second number, 90.
            var list = await new TextToListHelper().ExtractNamesAndScores(new StringBuilder("Ahmet Kaya yetmiş üç Ayşe Demir seksenbeş Mehmet Can kırk doksan"));

            Assert.Equal(3, list.Count);
            Assert.Equal(("ahmet kaya", 73), (list[0].FullName, list[0].Score));
            Assert.Equal(("ayşe demir", 85), (list[1].FullName, list[1].Score));
            Assert.Equal(("mehmet can", 90), (list[2].FullName, list[2].Score));
        }

        [Fact]
        public async Task ExtractNamesAndScores_TextWithoutAListGivesNothing()
        {
            Assert.Empty(await new TextToListHelper().ExtractNamesAndScores(new StringBuilder("bugün hava çok güzel")));
        }
    }

    public class StringExtensionsTests
    {
        [Theory]
        [InlineData("ayşe nur", "ayşenur", 100)]
        [InlineData("mehmet yılmz", "mehmet yılmaz", 85)]
        [InlineData("ayşe", "ayşe kaya", 80)]
        [InlineData("kaya", "ayşe nur kaya", 80)]
        [InlineData("mehm", "mehmet", 75)]
        [InlineData("meh", "mehmet", 0)]
        [InlineData("zeynep", "mehmet", 0)]
        [InlineData("al", "ali", 0)]
        [InlineData(null, "ali", 0)]
        public void CompareScore_GivesItsBand(string spoken, string rosterName, byte expected)
        {
            // The cases give 100 for the same letters apart from spaces, 85 for a near spelling,
            // 80 when the spoken word is one part of the name, 75 for a four-letter prefix, and 0
            // otherwise. A null receiver works because extension methods are static calls.
            Assert.Equal(expected, spoken.CompareScore(rosterName));
        }
    }
}
