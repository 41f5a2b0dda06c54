/*
 * Keeps one log source, created and registered with BepInEx's logger once in the static
 * constructor; each helper turns its argument into text with ToString and writes it at a fixed
 * level.
 */
using BepInEx.Logging;

namespace PingEverything;

internal static class Logs
{
    private static readonly ManualLogSource _logger;

    static Logs()
    {
        _logger = new("Mibevo.PingEve");
        Logger.Sources.Add(_logger);
    }

    private static string Format(object msg)
        => msg.ToString();
    public static void Info(object data)
        => _logger.LogMessage(Format(data));

    public static void Verbose(object data)
    {
        _logger.LogDebug(Format(data));
    }

    public static void Debug(object data)
        => _logger.LogDebug(Format(data));

    public static void Error(object data)
        => _logger.LogError(Format(data));
}
