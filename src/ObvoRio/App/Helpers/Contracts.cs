/*
 * Declares async contracts for sending an event log entry with optional details, and for reporting
 * a count.
 */
using System.Threading.Tasks;

namespace ObvoRio.App.Helpers
{
    public interface IEventLogHttpService
    {
        Task SendLogAsync(string description, ErrorType errorType, AppName appName, byte? errorCode = null, byte? priority = null, string detail = null, object entity = null);
    }

    public interface ILicenseHttpService
    {
        Task CounterAsync(int count);
    }
}
