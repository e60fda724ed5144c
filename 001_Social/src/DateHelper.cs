/*
 * Static calendar helpers for a repeating schedule. They turn an interval name into a
 * DateInterval, measure one interval in seconds, roll a date forward to its next occurrence on or
 * after a base date, parse dates and spans with a fallback, and format a span for display.
 * GetDateIntervalFromString produces the DateInterval values that SecondsInInterval and
 * GetNearestFutureDate branch on. No state is kept: each method works only on its arguments.
 */
using System;

public class DateHelper
{
    public enum DateInterval
    {
        ONCE = 0,
        DAILY,
        WEEKLY,
        MONTHLY,
        YEARLY,
    }

    /// <summary>
    /// Measures the real length of one interval starting at pCurrentDate, so MONTHLY and YEARLY
    /// follow the calendar. From the 1st of a 31-day month MONTHLY gives 2,678,400 seconds, and
    /// from the 1st of a 30-day month it gives 2,592,000. ONCE returns -1 as a no-repeat marker.
    /// </summary>
    public static long SecondsInInterval(DateTime pCurrentDate, DateInterval pInterval)
    {
        long seconds = -1;
        DateTime lDate = new DateTime();

        if (pInterval == DateInterval.ONCE)
        {
            return seconds;
        }
        else if ( pInterval == DateInterval.DAILY ) {
            lDate = pCurrentDate.AddDays(1.0);
        } else if ( pInterval == DateInterval.WEEKLY ) {
            lDate = pCurrentDate.AddDays(7.0);
        } else if ( pInterval == DateInterval.MONTHLY ) {
            lDate = pCurrentDate.AddMonths(1);
        } else if ( pInterval == DateInterval.YEARLY ){
            lDate = pCurrentDate.AddYears(1);
        }

        seconds = (long)( lDate - pCurrentDate ).TotalSeconds;

        return seconds;
    }

    /// <summary>
    /// Returns pMoveDate unchanged when it is not before pBaseDate. Otherwise it keeps the time of
    /// day, plus the weekday, day of month or month and day depending on the interval, and places
    /// it at the first such moment on or after pBaseDate. ONCE also returns pMoveDate unchanged.
    /// </summary>
    public static DateTime GetNearestFutureDate(DateTime pBaseDate, DateTime pMoveDate, DateInterval pDistance)
    {
        DateTime lMovedDate = pMoveDate;

        if ( pMoveDate < pBaseDate )
        {
            if (pDistance == DateInterval.DAILY)
            {
                // Milliseconds are dropped here and in the weekly and monthly cases. Example: with
                // base at 10:00 and move at 08:30 on an earlier day, 08:30 on the base day is
                // before 10:00, so the next day's 08:30 is returned; with move at 11:00, the base
                // day's 11:00 is kept.
                lMovedDate = new DateTime(pBaseDate.Year, pBaseDate.Month, pBaseDate.Day, pMoveDate.Hour, pMoveDate.Minute, pMoveDate.Second);

                if (lMovedDate < pBaseDate)
                {
                    lMovedDate = lMovedDate.AddDays(1.0);
                }

            }
            else if (pDistance == DateInterval.WEEKLY)
            {

                DateTime lStartDate = pBaseDate;

                // Walks at most six days forward from the base day to reach pMoveDate's weekday.
                // If that weekday is the base day itself but the time has already passed, a week
                // is added below.
                while (lStartDate.DayOfWeek != pMoveDate.DayOfWeek)
                {
                    lStartDate = lStartDate.AddDays(1.0);
                }

                lMovedDate = new DateTime(lStartDate.Year, lStartDate.Month, lStartDate.Day, pMoveDate.Hour, pMoveDate.Minute, pMoveDate.Second);

                if (lMovedDate < pBaseDate)
                {
                    lMovedDate = lMovedDate.AddDays(7.0);
                }

            }
            else if (pDistance == DateInterval.MONTHLY)
            {

                // When the wanted day is still ahead in the base month it lands there, otherwise
                // in the next month. Both clamp to the month length, so day 31 becomes day 30 in a
                // 30-day month. The same day with an earlier time lands before the base and gets
                // one more month below.
                if (pMoveDate.Day >= pBaseDate.Day)
                {
                    lMovedDate = new DateTime(pBaseDate.Year, pBaseDate.Month, Math.Min(pMoveDate.Day, DateTime.DaysInMonth(pBaseDate.Year, pBaseDate.Month)), pMoveDate.Hour, pMoveDate.Minute, pMoveDate.Second);
                }
                else
                {
                    DateTime lNextMonth = pBaseDate.AddMonths(1);
                    lMovedDate = new DateTime(lNextMonth.Year, lNextMonth.Month, Math.Min(pMoveDate.Day, DateTime.DaysInMonth(lNextMonth.Year, lNextMonth.Month)), pMoveDate.Hour, pMoveDate.Minute, pMoveDate.Second);
                }

                if (lMovedDate < pBaseDate)
                {
                    lMovedDate = lMovedDate.AddMonths(1);
                }

            }
            else if (pDistance == DateInterval.YEARLY)
            {

                // AddYears moves pMoveDate into the base year, keeping month, day and time;
                // February 29 becomes February 28 in a non-leap year.
                lMovedDate = pMoveDate.AddYears(pBaseDate.Year - pMoveDate.Year);
                
                if (pBaseDate > lMovedDate)
                {
                    lMovedDate = lMovedDate.AddYears(1);
                }

            }
            
        }

        return lMovedDate;
    }

    /// <summary>
    /// Matching is exact and case-sensitive. Any other text, including "yearly" and null, falls
    /// through to the YEARLY default.
    /// </summary>
    public static DateInterval GetDateIntervalFromString(string calendarUnitString)
    {
        DateInterval calendarUnit = DateInterval.YEARLY;

        switch (calendarUnitString)
        {
            case "daily":
                calendarUnit = DateInterval.DAILY;
                break;
            case "weekly":
                calendarUnit = DateInterval.WEEKLY;
                break;
            case "monthly":
                calendarUnit = DateInterval.MONTHLY;
                break;
            case "once":
                calendarUnit = DateInterval.ONCE;
                break;
        }

        return calendarUnit;
    }

    /// <summary>
    /// The result is positive when pFrom is later than pTo; the cast drops the fractional seconds
    /// toward zero.
    /// </summary>
    public static long GetSecondsBetweenDates(DateTime pFrom, DateTime pTo)
    {
        return (long)(pFrom - pTo).TotalSeconds;
    }

    /// <summary>
    /// Returns pDefault instead of throwing when DateTime.Parse fails on a null or unparsable
    /// string. The warning is logged only when LogManager.AllowsLog() permits it.
    /// </summary>
    public static DateTime StrToDateTime( string pStr, DateTime pDefault )
    {
        DateTime result = pDefault;

        try
        {
            result = DateTime.Parse(pStr);
        }
        catch (Exception ex)
        {
            if ( LogManager.AllowsLog() ) {
                UnityEngine.Debug.LogWarning("Error parsing date time. Details " + ex.ToString());
            }
        }

        return result;
    }
    
    /// <summary>
    /// Same fallback pattern as StrToDateTime, applied to TimeSpan.Parse.
    /// </summary>
    public static TimeSpan StrToTimeSpan( string pStr, TimeSpan pDefault )
    {
        TimeSpan result = pDefault;

        try
        {
            result = TimeSpan.Parse(pStr);
        }
        catch (Exception ex)
        {
            if ( LogManager.AllowsLog() ) {
                UnityEngine.Debug.LogWarning("Error parsing date time. Details " + ex.ToString());
            }
        }

        return result;
    }
    
    /// <summary>
    /// Builds "[N day(s) ]HH:MM:SS". For example, 1 day 2 h 5 min 9 s gives "1 day 02:05:09", three
    /// days read "3 days", and the prefix is left out under one day. Hours is the 0–23 component,
    /// so days are never folded into it.
    /// </summary>
    public static string FormatTimeSpanTime( TimeSpan pSpan )
    {
        // Si el TimeSpan esta al reves, devolvemos un string vacio
        if ( pSpan.Ticks < 0 )
        {
            return string.Empty;
        }
        
        string result = string.Empty;
        
        // Si el TimeSpan tiene mas de un dia
        if ( pSpan.Days > 0 )
        {
            result += pSpan.Days + " day";
            
            // Pluralizamos
            if ( pSpan.Days > 1 )
            {
                result += "s";
            }
            
            result += " ";
        }
        
        // Agregamos el tiempo como string
        if ( pSpan.Hours < 10 )
        {
            result += "0";
        }
        
        result += pSpan.Hours + ":";
        
        if ( pSpan.Minutes < 10 )
        {
            result += "0";
        }
        
        result += pSpan.Minutes + ":";
        
        if ( pSpan.Seconds < 10 )
        {
            result += "0";
        }
        
        result += pSpan.Seconds;
        
        return result;
        
    }
    
    /// <summary>
    /// Drops the time of day; the result's Kind is Unspecified whatever pDate's Kind was.
    /// </summary>
    public static DateTime SetTimeAtStartOfDay( DateTime pDate ) {
        return new DateTime( pDate.Year, pDate.Month, pDate.Day, 0, 0, 0, 0);
    }
}
