/*
 * Static helpers that turn a count of seconds into clock text through TimeSpan custom formats: a
 * minutes-and-seconds form, an hours form whose hour width depends on size, and a seconds-first
 * form.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using System.Diagnostics;
using Debug = UnityEngine.Debug;



namespace Dalsaza.Tool.Timer
{
    public class TimeHelper 
    { 
  
        /// <summary>
        /// Custom mm and ss show only the minute and second components, so 125 gives "02:05".
        /// </summary>
        public static string ConvertIntToTime(int _time)
        {
            TimeSpan span = TimeSpan.FromSeconds(_time);
            return span.ToString(@"mm\:ss");
        }

        public static string ConvertIntToTime(float _time)
        {
            TimeSpan span = TimeSpan.FromSeconds(_time);
            // Above 36000 seconds the hour is padded to two digits: 40000 gives "11:06:40", 3725
            // gives "1:02:05".
            if (_time > (10 * 3600))
            {
                return span.ToString(@"hh\:mm\:ss");
            }
            else
            {
                return span.ToString(@"h\:mm\:ss");
            }

        }
        public static string ConvertIntToTimeRTL(float _time)
        {
            TimeSpan span = TimeSpan.FromSeconds(_time);
            // The order is reversed, seconds first: 125 gives "05:02", 3725 gives "05:02:1".
            if (_time < (3600))
            {
                return span.ToString(@"ss\:mm");
            }
            else
            {
                return span.ToString(@"ss\:mm\:h");
            }
        }


    }
}
