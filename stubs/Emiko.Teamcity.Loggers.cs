// Stand-in for Emiko.Teamcity.Loggers, the maker's logging library, which is not at hand:
// a provider logger that writes through the NLog logger it is given.
using NLog;

namespace Emiko.Teamcity.Loggers
{
    public interface IProviderLogger
    {
        void Error(string message);
    }

    public class TeamcityLogger : IProviderLogger
    {
        private readonly ILogger _logger;

        public TeamcityLogger(ILogger logger)
        {
            _logger = logger;
        }

        public void Error(string message)
        {
            _logger.Error(message);
        }
    }
}
