/*
 * Stores typed key-value pairs in a SQLite file with one table per type (Int, Float, String, Bool)
 * plus DataGame. ChekInit opens one static connection the first time any method needs it. Each
 * getter reads the Value for a key. On a miss it falls back to PlayerPrefs for strings, ints and
 * floats, and to the given default for bools. Each setter selects the key first, then updates or
 * inserts. On Android the database file is copied out of the APK into persistent storage before
 * opening. The command and reader live in shared static fields, so calls must not overlap.
 * SaveDataUserOnServer and LoadDataUser turn the four type tables into one compressed JSON string
 * and back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Mono.Data.Sqlite;
using Newtonsoft.Json;
using LantaLin.Compress.String;
using UnityEngine;

namespace LantaLin.Data
{
    public class DataManager
    {
        private static readonly string sqlQuerySelect = "SELECT Value FROM {0} where Key = @key";
        private static readonly string sqlQuerySelectAll = "SELECT * FROM {0}";
        private static readonly string sqlQueryUpdate = "UPDATE {0} Set Value = @value where Key = @key";
        private static readonly string sqlQueryInsert = "Insert Into {0} (Key,Value) Values(@key, @value)";

        private static readonly string intTable = "Int";
        private static readonly string floatTable = "Float";
        private static readonly string stringTable = "String";
        private static readonly string boolTable = "Bool";

        /// <summary>
        /// Its order sets the order of entries in SaveDataUserOnServer's array, and LoadDataUser
        /// assumes the same order. DataGame is not included.
        /// </summary>
        private static readonly string[] tableName = new[] {"Int", "Float", "String", "Bool"};

        /// <summary>
        /// Init replaces this value on first use, before the shared connection opens.
        /// </summary>
        public static string connection = "URI=file:" + Application.streamingAssetsPath
                                                       + "/sgwjwlkldjia.s3db"; //Path to database.

        /// <summary>
        /// Created without a connection string. Init swaps in a real connection.
        /// </summary>
        private static SqliteConnection dbconn = new SqliteConnection();
        private static IDbCommand dbcmd;
        private static IDataReader reader;
        private static IDbCommand dbcmdUpdate_Insert;
        private static string cashString;
        private static int cashInt;
        private static float cashFloat;
        private static bool cashBool;
        /// <summary>
        /// Set by Init and cleared by DeleteAll to force a reopen.
        /// </summary>
        private static bool isInit = false;

        /// <summary>
        /// A null value is stored as an empty string rather than SQL NULL.
        /// </summary>
        private static void AddParameter(IDbCommand _command, string _name, object _value)
        {
            var parameter = _command.CreateParameter();
            parameter.ParameterName = _name;
            parameter.Value = _value ?? string.Empty;
            _command.Parameters.Add(parameter);
        }

        /// <summary>
        /// The String table wins. On a miss, the PlayerPrefs string under the same key is returned,
        /// or _defaultValue when PlayerPrefs has none.
        /// </summary>
        public static string GetString(string _key, string _defaultValue = "")
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();
            dbcmd.CommandText = string.Format(sqlQuerySelect, stringTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                cashString = reader.GetString(0);
                dbcmd.Dispose();
                reader.Close();
                return cashString;
            }
            else
            {
                dbcmd.Dispose();
                reader.Close();
                return PlayerPrefs.GetString(_key, _defaultValue);
            }
        }

        /// <summary>
        /// Select-then-write: a key found in the String table is updated, otherwise a row is
        /// inserted. Key has no unique constraint, so the update changes every row with that key.
        /// The select's reader is still open while the write runs.
        /// </summary>
        public static void SetString(string _key, string _value)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();

            dbcmdUpdate_Insert = dbconn.CreateCommand();

            dbcmd.CommandText = string.Format(sqlQuerySelect, stringTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                dbcmdUpdate_Insert.CommandText = string.Format(sqlQueryUpdate, stringTable);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }
            else
            {
                dbcmdUpdate_Insert.CommandText =
                    string.Format(sqlQueryInsert, stringTable);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }

            dbcmd.Dispose();
            reader.Close();
        }

        /// <summary>
        /// Same lookup as GetString against the Int table, falling back to PlayerPrefs.GetInt.
        /// </summary>
        public static int GetInt(string _key, int _defaultValue = 0)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();
            dbcmd.CommandText = string.Format(sqlQuerySelect, intTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                // Reads the first selected column, which is Value.
                cashInt = reader.GetInt32(0);
                dbcmd.Dispose();
                reader.Close();
                return cashInt;
            }
            else
            {
                dbcmd.Dispose();
                reader.Close();
                return PlayerPrefs.GetInt(_key, _defaultValue);
            }
        }

        /// <summary>
        /// Same select-then-update-or-insert as SetString, on the Int table.
        /// </summary>
        public static void SetInt(string _key, int _value)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();

            dbcmdUpdate_Insert = dbconn.CreateCommand();

            dbcmd.CommandText = string.Format(sqlQuerySelect, intTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                dbcmdUpdate_Insert.CommandText = string.Format(sqlQueryUpdate, intTable);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }
            else
            {
                dbcmdUpdate_Insert.CommandText =
                    string.Format(sqlQueryInsert, intTable);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }

            dbcmd.Dispose();
            reader.Close();
        }

        /// <summary>
        /// Same lookup against the Float table, falling back to PlayerPrefs.GetFloat.
        /// </summary>
        public static float GetFloat(string _key, float _defaultValue = 0f)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();
            dbcmd.CommandText = string.Format(sqlQuerySelect, floatTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                cashFloat = reader.GetFloat(0);
                dbcmd.Dispose();
                reader.Close();
                return cashFloat;
            }
            else
            {
                dbcmd.Dispose();
                reader.Close();
                return PlayerPrefs.GetFloat(_key, _defaultValue);
            }
        }

        /// <summary>
        /// Same select-then-update-or-insert, on the Float table.
        /// </summary>
        public static void SetFloat(string _key, float _value)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();

            dbcmdUpdate_Insert = dbconn.CreateCommand();

            dbcmd.CommandText = string.Format(sqlQuerySelect, floatTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                dbcmdUpdate_Insert.CommandText = string.Format(sqlQueryUpdate, floatTable);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }
            else
            {
                dbcmdUpdate_Insert.CommandText =
                    string.Format(sqlQueryInsert, floatTable);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }

            dbcmd.Dispose();
            reader.Close();
        }

        /// <summary>
        /// Unlike the other getters, a miss returns _defaultValue and never consults PlayerPrefs.
        /// </summary>
        public static bool GetBool(string _key, bool _defaultValue = false)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();
            dbcmd.CommandText = string.Format(sqlQuerySelect, boolTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                cashBool = reader.GetBoolean(0);
                dbcmd.Dispose();
                reader.Close();
                return cashBool;
            }
            else
            {
                dbcmd.Dispose();
                reader.Close();
                return _defaultValue;
            }
        }

        /// <summary>
        /// Same select-then-update-or-insert, on the Bool table.
        /// </summary>
        public static void SetBool(string _key, bool _value)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();

            dbcmdUpdate_Insert = dbconn.CreateCommand();

            dbcmd.CommandText = string.Format(sqlQuerySelect, boolTable);
            AddParameter(dbcmd, "@key", _key);
            reader = dbcmd.ExecuteReader();
            if (reader.Read())
            {
                dbcmdUpdate_Insert.CommandText = string.Format(sqlQueryUpdate, boolTable);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }
            else
            {
                dbcmdUpdate_Insert.CommandText =
                    string.Format(sqlQueryInsert, boolTable);
                AddParameter(dbcmdUpdate_Insert, "@key", _key);
                AddParameter(dbcmdUpdate_Insert, "@value", _value);
                dbcmdUpdate_Insert.ExecuteNonQuery();
                dbcmdUpdate_Insert.Dispose();
            }

            dbcmd.Dispose();
            reader.Close();
        }

        /// <summary>
        /// Every public accessor calls this first, so the connection opens lazily on the first read
        /// or write.
        /// </summary>
        private static void ChekInit()
        {
            if (!isInit)
                Init();
        }

        private static void Init()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                Debug.Log("bundleVersion:" + Application.version);
                // Holds a plain file path for File.Exists and WriteAllBytes, then gets the
                // URI=file: prefix once the copy step is done.
                connection = Application.persistentDataPath + "/sgwjwlkldjia.s3db";

                // Copies only when the file is missing and this app version has not already been
                // recorded. If the file is missing but the version matches, nothing is copied and
                // MakeDataBase creates the tables in whatever file the connection opens.
                if (!File.Exists(connection) && Application.version != PlayerPrefs.GetString("LastSetDataBase"))
                {
                    Debug.Log("<------------ Update DataBase ----------------->");

                    // The version is stored before copying, so if the copy throws, later runs of
                    // the same version skip it.
                    PlayerPrefs.SetString("LastSetDataBase", Application.version);

                    // Reads the bundled file from inside the APK through a jar:file URL. The empty
                    // loop blocks the calling thread until the read finishes.
                    WWW load = new WWW("jar:file://" + Application.dataPath + "!/assets/" + "sgwjwlkldjia.s3db");
                    while (!load.isDone)
                    {
                    }

                    File.WriteAllBytes(connection, load.bytes);
                }

                connection = "URI=file:" + Application.persistentDataPath + "/sgwjwlkldjia.s3db";
            }
            else
            {
                // Outside Android the file is opened under Application.dataPath in
                // LantaLin/Editor, not at the StreamingAssets path set in the field initializer.
                connection = "URI=file:" + Application.dataPath + "/LantaLin/Editor/sgwjwlkldjia.s3db";
            }

            Debug.Log(connection);

            dbconn = new SqliteConnection(connection); //Open connection to the database.
            // isInit is set before Open, so if Open throws, later calls do not retry Init.
            isInit = true;
            dbconn.Open();
            MakeDataBase();
        }

        /// <summary>
        /// Reopens the connection, re-runs table creation and empties every table; the file itself
        /// is neither deleted nor recopied here.
        /// </summary>
        public static void DeleteAll()
        {
            Debug.Log("Delete Data");
            isInit = false;
            dbconn.Close();
            Init();
            dbcmd = dbconn.CreateCommand();
            // Also clears DataGame, which none of this file's getters read.
            dbcmd.CommandText = "DELETE FROM Int; DELETE FROM Float; DELETE FROM String; DELETE FROM Bool; DELETE FROM DataGame;";
            dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
        }


        /// <summary>
        /// Opens and closes a connection of its own on the current connection string. IF NOT EXISTS
        /// keeps existing tables and rows as they are on every later run.
        /// </summary>
        public static void MakeDataBase()
        {
            var conn = new SqliteConnection(connection); //Open connection to the database.
            conn.Open();
            IDbCommand dbcmd = conn.CreateCommand();
            var sql = "CREATE TABLE IF NOT EXISTS 'String' (" +
                      "  'Key' TEXT NOT NULL ," +
                      "  'Value' TEXT);" +
                      " CREATE TABLE IF NOT EXISTS 'Int' (" +
                      "  'Key' TEXT NOT NULL ," +
                      "  'Value' int);" +
                      "CREATE TABLE IF NOT EXISTS 'Float' (" +
                      "  'Key' TEXT NOT NULL ," +
                      "  'Value' float);" +
                      "CREATE TABLE IF NOT EXISTS 'Bool' (" +
                      "  'Key' TEXT NOT NULL ," +
                      "  'Value' bit);" +
                      "CREATE TABLE IF NOT EXISTS 'DataGame' (" +
                      "  'Key' TEXT NOT NULL ," +
                      "  'Value' Text);";
            dbcmd.CommandText = sql;
            dbcmd.ExecuteNonQuery();
            dbcmd.Dispose();
            conn.Close();
        }

        //-> save Data
        [Serializable]
        public class Data
        {
            public string Key;
            public string Value;
        }

        /// <summary>
        /// Builds one entry per type table holding that table's rows as JSON, then compresses the
        /// whole array, logs its length and returns it.
        /// </summary>
        public static string SaveDataUserOnServer()
        {
            // The result is an array of four objects such as Key "Int" with Value "[{...}]", where
            // Value is itself a JSON string, so row data is encoded twice before compression.
            var datasList = new Data[tableName.Length];
            for (var i = 0; i < tableName.Length; ++i)
            {
                datasList[i] = new Data();
                datasList[i].Key = tableName[i];
                datasList[i].Value = FindData(tableName[i]);
            }

            string data = StringCompressor.CompressString(JsonConvert.SerializeObject(datasList));
            Debug.Log(data.Length);
            return data;
        }

        /// <summary>
        /// Decompresses and parses the array, then writes entry i into table tableName[i],
        /// overwriting whatever Key that entry carried. The input needs at least four entries in
        /// Int, Float, String, Bool order. Rows are merged, so keys absent from the input stay in
        /// the tables.
        /// </summary>
        public static void LoadDataUser(string _data)
        {
            _data = StringCompressor.DecompressString(_data);
            Debug.Log(_data);
            var datasList = JsonConvert.DeserializeObject<Data[]>(_data);
            for (var i = 0; i < tableName.Length; i++)
            {
                datasList[i].Key = tableName[i];
                Setdata(datasList[i].Key, datasList[i].Value);
            }
        }

        //-> Load Json Data
        private static List<Data> cashDatas;
        /// <summary>
        /// Scratch list and row shared by FindData and Setdata.
        /// </summary>
        private static Data cashData;

        /// <summary>
        /// Each value is read back as invariant text, whatever its column type.
        /// </summary>
        public static string FindData(string _table)
        {
            ChekInit();
            dbcmd = dbconn.CreateCommand();
            // The table name is formatted into the SQL, so _table must be one of the created
            // tables.
            dbcmd.CommandText = string.Format(sqlQuerySelectAll, _table);
            reader = dbcmd.ExecuteReader();
            cashDatas = new List<Data>();
            while (reader.Read())
            {
                cashData = new Data();
                // Column 0 is Key and column 1 is Value, following the CREATE TABLE column order.
                cashData.Key = reader.GetString(0);
                // Invariant culture keeps a float's decimal point as '.', so 1.5 stays "1.5" even
                // on a locale that writes commas.
                cashData.Value = Convert.ToString(reader.GetValue(1), System.Globalization.CultureInfo.InvariantCulture);
                cashDatas.Add(cashData);
            }

            dbcmd.Dispose();
            reader.Close();
            return JsonConvert.SerializeObject(cashDatas);
        }

        /// <summary>
        /// Writes the given table's rows from a JSON array of Key and Value pairs: a key already there
        /// is updated, any other is inserted.
        /// </summary>
        public static void Setdata(string _table, string _data)
        {
            ChekInit();
            cashDatas = new List<Data>();
            Debug.Log(_data);
            // Each element must carry Key and Value fields, the shape FindData produces.
            cashDatas.AddRange(JsonConvert.DeserializeObject<Data[]>(_data));

            Debug.Log(cashDatas.Count);
            var length = cashDatas.Count;
            for (var i = 0; i < length; ++i)
            {
                dbcmd = dbconn.CreateCommand();
                Debug.Log(cashDatas[i].Key + " | " + cashDatas[i].Value);
                dbcmd.CommandText = string.Format(sqlQueryUpdate, _table);
                // Values arrive as text. SQLite's column affinity stores numeric text in the Int
                // and Float tables as numbers, so "5" becomes integer 5.
                AddParameter(dbcmd, "@value", cashDatas[i].Value);
                AddParameter(dbcmd, "@key", cashDatas[i].Key);
                // ExecuteNonQuery returns the number of rows changed. A 0 means the key is absent,
                // so the row is inserted instead, without the separate select the Set methods use.
                if (dbcmd.ExecuteNonQuery() == 0)
                {
                    dbcmd.Dispose();
                    dbcmd = dbconn.CreateCommand();
                    dbcmd.CommandText = string.Format(sqlQueryInsert, _table);
                    AddParameter(dbcmd, "@key", cashDatas[i].Key);
                    AddParameter(dbcmd, "@value", cashDatas[i].Value);
                    dbcmd.ExecuteNonQuery();
                }
                dbcmd.Dispose();
            }
        }
    }
}
