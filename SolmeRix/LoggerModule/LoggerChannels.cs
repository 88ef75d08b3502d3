/*
 * Named log channels; None is zero, the enum's default value.
 */
namespace SolmeRix.LoggerModule
{
    public enum LoggerChannels
    {
        None = 0,
        MainApp = 1,
        Timer = 2,
    }
}
