/*
 * Formats timestamps for log lines and opens the day's log file in Notepad. Two private properties
 * render the current local date and time, reading the clock afresh on each access. SetLog appends
 * both to a caller's message, and GetLog builds the log file name from the date.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Elmetro.Ef.Broker.Util
{
    [Guid( "E9332923-11F5-4C81-8874-AE39A3F06FCF" ) ]
    public static class TimeLogUtil
    {
        private static string gHMStime
        {
            get
            {
                DateTime now = DateTime.Now;
                // Hour, minute and second are zero-padded to two digits, and milliseconds to
                // three.
                return string.Format( "{0:00}:{1:00}:{2:00}.{3:000}" , now.Hour, now.Minute, now.Second, now.Millisecond ) ;
            }
        }

        private static string gYMNTime
        {
            get
            {
                DateTime now = DateTime.Now;
                // The 00 format only pads, so the year prints in full while month and day get two
                // digits.
                return string.Format( "{0:00}-{1:00}-{2:00}" , now.Year, now.Month, now.Day ) ;
            }
        }

        /// <summary>
        /// Opens in Notepad the log file for the current day that the argument names, under the root
        /// of the current drive.
        /// </summary>
        public static void GetLog()
        {
            Process proc = new Process( )
            {
                StartInfo = { FileName = "notepad.exe", Arguments = @"\Log_" + gYMNTime + ".txt" }
            };
            // Errors from starting the process, such as Notepad being unavailable, are not caught
            // here.
            proc.Start( );
        }

        public static string SetLog( string logstring )
        {
            try
            {
                // Produces text shaped like "msg [yyyy-MM-dd HH:mm:ss.fff]". Date and time come
                // from two separate clock reads, so a call across midnight can pair one day's date
                // with the next day's time.
                return string.Format( "{0} [{1} {2}]" , logstring, gYMNTime, gHMStime );
            }
            catch( Exception )
            {
                // Returns fixed fallback text instead of throwing.
                return"오류";
            }
        }
    }
}
