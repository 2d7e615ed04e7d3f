// Stand-in for the CodeStage Anti-Cheat Toolkit's ObscuredPrefs: typed values kept in PlayerPrefs
// under their own key names, each stored with its type so a read of another type gets the default.
using System;
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.Storage
{
    public static class ObscuredPrefs
    {
        const string Prefix = "ObscuredPrefs:";

        /// <summary>
        /// The value is stored as readable text, with its type letter first, under a plain prefixed
        /// key; the toolkit encrypts ObscuredPrefs keys and values instead.
        /// </summary>
        static void Write(string key, char type, string value) => PlayerPrefs.SetString(Prefix + key, type + value);

        static bool Read(string key, char type, out string value)
        {
            string stored = PlayerPrefs.GetString(Prefix + key, null);
            value = stored?.Substring(1);
            return stored != null && stored.Length > 0 && stored[0] == type;
        }

        public static int GetInt(string key, int defaultValue = 0) => Read(key, 'i', out var v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetInt(string key, int value) => Write(key, 'i', value.ToString(CultureInfo.InvariantCulture));
        public static uint GetUInt(string key, uint defaultValue = 0) => Read(key, 'u', out var v) ? uint.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetUInt(string key, uint value) => Write(key, 'u', value.ToString(CultureInfo.InvariantCulture));
        public static float GetFloat(string key, float defaultValue = 0f) => Read(key, 'f', out var v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
        public static void SetFloat(string key, float value) => Write(key, 'f', value.ToString("R", CultureInfo.InvariantCulture));
        public static string GetString(string key, string defaultValue = "") => Read(key, 's', out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => Write(key, 's', value);
        public static bool GetBool(string key, bool defaultValue = false) => Read(key, 'b', out var v) ? v == "1" : defaultValue;
        public static void SetBool(string key, bool value) => Write(key, 'b', value ? "1" : "0");

        public static T Get<T>(string key, T defaultValue = default(T))
        {
            object result = defaultValue;
            if (typeof(T) == typeof(string)) result = GetString(key, (string)(object)defaultValue);
            else if (typeof(T) == typeof(int)) result = GetInt(key, (int)(object)defaultValue);
            else if (typeof(T) == typeof(uint)) result = GetUInt(key, (uint)(object)defaultValue);
            else if (typeof(T) == typeof(float)) result = GetFloat(key, (float)(object)defaultValue);
            else if (typeof(T) == typeof(bool)) result = GetBool(key, (bool)(object)defaultValue);
            return (T)result;
        }

        public static void Set<T>(string key, T value)
        {
            switch (value)
            {
                case int i: SetInt(key, i); break;
                case uint u: SetUInt(key, u); break;
                case float f: SetFloat(key, f); break;
                case bool b: SetBool(key, b); break;
                default: SetString(key, value?.ToString() ?? ""); break;
            }
        }
    }
}
