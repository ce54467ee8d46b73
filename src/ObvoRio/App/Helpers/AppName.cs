/*
 * Identifies which application an event log entry comes from.
 */
namespace ObvoRio.App.Helpers
{
    public enum AppName
    {
        Desktop = 1,
        Web = 2,
        AuthServer = 3
    }
}
