/*
 * Keeps design configuration as JSON strings in the DataGame table of a second SQLite file. It
 * uses the same lazy static connection, Android copy step and select-then-update-or-insert writes
 * as DataManager. Config subclasses call Save to store their own JSON under their name. Load reads
 * that JSON back, or returns a passed-in object when nothing is stored. UpdateData writes a JSON
 * array of Key and Value pairs straight into the table.
 */
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using LantaLin.Compress.String;
using UnityEngine;

namespace LantaLin.Data
{
    public class DesignData
    {
        private static readonly string sqlQuerySelect = "SELECT Value FROM {0} where Key = @key";
        private static readonly string sqlQuerySelectAll = "SELECT * FROM {0}";
        private static readonly string sqlQueryUpdate = "UPDATE {0} Set Value = @value where Key = @key";
        private static readonly string sqlQueryInsert = "Insert Into {0} (Key,Value) Values(@key, @value)";

        /// <summary>
        /// The only table this file creates, reads or writes.
        /// </summary>
        private static readonly string configTable = "DataGame";

        /// <summary>
        /// Init replaces this value on first use, before the shared connection opens.
        /// </summary>
        public static string connection = "URI=file:" + Application.streamingAssetsPath
                                                       + "/sgwjwlkldjiaDesignData.s3db"; //Path to database.

        private static SqliteConnection dbconn = new SqliteConnection();
        private static IDbCommand dbcmd;
        private static IDataReader reader;
        private static IDbCommand dbcmdUpdate_Insert;
        private static string cashConfig;
        private static bool isInit = false;

        private static void AddParameter(IDbCommand _command, string _name, object _value)
        {
            var parameter = _command.CreateParameter();
            parameter.ParameterName = _name;
            parameter.Value = _value ?? string.Empty;
            _command.Parameters.Add(parameter);
        }

        /// <summary>
        /// A missing key returns string.Empty, which Config.Load treats as nothing stored.
        /// </summary>
        public static string GetConfig(string _key, string _defaultValue = "")
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();
            dbcmd.CommandText = string.Format(sqlQuerySelect, configTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                cashConfig = reader.GetString(0);
                dbcmd.Dispose();
                reader.Close();
                return cashConfig;
            }
            else
            {
                dbcmd.Dispose();
                reader.Close();
                return string.Empty;
            }
        }

        /// <summary>
        /// Select-then-write: an existing key is updated, otherwise a row is inserted. Key is not
        /// unique, so the update changes every row with that key.
        /// </summary>
        public static void SetConfig(string _key, string _value)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();
            dbcmdUpdate_Insert = dbconn.CreateCommand();
            dbcmd.CommandText = string.Format(sqlQuerySelect, configTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                dbcmdUpdate_Insert.CommandText = string.Format(sqlQueryUpdate, configTable);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }
            else
            {
                dbcmdUpdate_Insert.CommandText =
                    string.Format(sqlQueryInsert, configTable);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }

            dbcmd.Dispose();
            reader.Close();
        }

        /// <summary>
        /// GetConfig and SetConfig call this first, so the connection opens on the first config
        /// access.
        /// </summary>
        private static void ChekInit()
        {
            if (!isInit)
                Init();
        }

        /// <summary>
        /// Same copy-on-first-run logic as DataManager.Init, with its own LastSetDesignDataBase
        /// PlayerPrefs key.
        /// </summary>
        private static void Init()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("bundleVersion:" + Application.version);
                connection = Application.persistentDataPath + "/sgwjwlkldjiaDesignData.s3db";

                if (!File.Exists(connection) && Application.version !=
                    PlayerPrefs.GetString("LastSetDesignDataBase"))
                {
                    Debug.Log("<------------ Update DataBase ----------------->");

                    PlayerPrefs.SetString("LastSetDesignDataBase", Application.version);

                    var load = new WWW("jar:file://" + Application.dataPath + "!/assets/" +
                                       "sgwjwlkldjiaDesignData.s3db");
                    while (!load.isDone)
                    {
                    }

                    File.WriteAllBytes(connection, load.bytes);
                }

                connection = "URI=file:" + Application.persistentDataPath + "/sgwjwlkldjiaDesignData.s3db";
            }
            else
            {
                // Off Android the StreamingAssets file is opened in place, so writes go to that
                // file directly.
                connection = "URI=file:" + Application.streamingAssetsPath +
                             "/sgwjwlkldjiaDesignData.s3db"; //Path to database.
            }

            Debug.Log(connection);

            dbconn = new SqliteConnection(connection); //Open connection to the database.
            // Set before Open, so if Open throws, later calls do not retry Init.
            isInit = true;
            dbconn.Open();
            MakeDataBase();
        }


        /// <summary>
        /// Creates only DataGame, on a short-lived connection of its own, and leaves an existing
        /// table as it is.
        /// </summary>
        public static void MakeDataBase()
        {
            var conn = new SqliteConnection(connection); //Open connection to the database.
            conn.Open();
            IDbCommand dbcmd = conn.CreateCommand();
            var sql = "CREATE TABLE IF NOT EXISTS 'DataGame' (" +
                      "  'Key' TEXT NOT NULL ," +
                      "  'Value' Text);";
            dbcmd.CommandText = sql;
            dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
            conn.Close();
        }

        //-> save Data
        [System.Serializable]
        public class Data
        {
            /// <summary>
            /// One entry of the JSON array that UpdateData reads: Key is the config name and Value
            /// its JSON.
            /// </summary>
            public string Key;
            public string Value;
        }

        /// <summary>
        /// Base for objects stored as one JSON row each, keyed by name. The whole object is
        /// serialized, so name also appears inside its own stored value.
        /// </summary>
        public class Config
        {
            public string name;
            public string Save()
            {
                // The object is serialized twice: once to store it and once more for the return
                // value, which matches what was stored.
                SetConfig(name,JsonConvert.SerializeObject(this));
                return JsonConvert.SerializeObject(this) ;
            }
            
            /// <summary>
            /// Private, so Json.NET leaves it out when the object is serialized.
            /// </summary>
            string result;

            /// <summary>
            /// Returns a newly deserialized T when a row exists, or _config itself when none does.
            /// This instance is never filled in, so callers must use the return value, for example
            /// data = data.Load(data). name must be set before calling.
            /// </summary>
            public T Load<T>(T _config)
            {
                result = GetConfig(name);
                if (result == string.Empty)
                    return _config;

                // Fields missing from the stored JSON keep the defaults that T's constructor and
                // initializers give.
                return JsonConvert.DeserializeObject<T>(result);
                
            }


         
        }

        public static void SaveDataGameOnServer()
        {
        }

        /// <summary>
        /// Writes each Key and Value pair of the JSON array through SetConfig.
        /// </summary>
        public static void UpdateData(string _data)
        {
            Debug.Log(_data);
            // Each Key becomes a config name, so an entry named like a Config replaces what that
            // Config's Load returns.
            foreach (var data in JsonConvert.DeserializeObject<Data[]>(_data))
                SetConfig(data.Key, data.Value);
        }
    }
}
