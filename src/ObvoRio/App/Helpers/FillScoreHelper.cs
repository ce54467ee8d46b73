/*
 * Declares FillScoreHelper, a public class that has no members.
 */
namespace ObvoRio.App.Helpers
{
    public class FillScoreHelper
    {
    }
}
