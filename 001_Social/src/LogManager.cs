using UnityEngine;

public static class LogManager
{
    public enum LogLevel
    {
        HIGHEST_DETAIL_LEVEL,
        HIGH_DETAIL_LEVEL,
        MEDIUM_DETAIL_LEVEL,
        LOW_DETAIL_LEVEL,
        NO_LOGS
    }
    /// <summary>
    /// The lowest level, so every level passes the threshold check in the two-argument AllowsLog.
    /// </summary>
    public const LogLevel LOG_LEVEL = LogLevel.HIGHEST_DETAIL_LEVEL;

    #region LOG IDs
    public enum LogId
    {
        V_S,
        E_F,
        I_K,
        J_D,
        A_G
    }

    #endregion
    
    /// <summary>
    /// Always true; every call site gated only by this overload always logs.
    /// </summary>
    public static bool AllowsLog()
    {
        return true;
    }
    
    /// <summary>
    /// Only messages tagged A_G can pass, whatever their level.
    /// </summary>
    public static bool AllowsLog(LogLevel pLevel, LogId pCreator)
    {
        //Since some levels are "lower" than others in this enum, we need to negate statement used in quality settings sample
        return (pLevel >= LOG_LEVEL) && (pCreator == LogId.A_G);
    }
}
