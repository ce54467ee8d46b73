/*
 * Lists the error categories passed with each event log entry.
 */
namespace ObvoRio.App.Helpers
{
    public enum ErrorType
    {
        STT = 1,
        Installition = 2,
        TTS = 3,
        Recording = 4,
        STTParsing = 5,
        Updating = 6,
        Browser=7,
        EOkul=8,
        API=9,
        Fill=10,
    }
}
