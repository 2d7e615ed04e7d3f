/*
 * A key-value store for saved game data, with float, int, string and bool getters and setters.
 * Each getter comes with and without a default value, and the store also offers key deletion,
 * clearing, a key check and a sync flag.
 */
namespace CafeBazaar.Games.BasicApi.SavedGame {
    public interface ISavedGameClient {
        bool IsSynced { get; }

        float GetFloat(string key, float defaultValue);

        float GetFloat(string key);

        int GetInt(string key, int defaultValue);

        int GetInt(string key);

        string GetString(string key, string defaultValue);

        string GetString(string key);

        bool GetBool(string key, bool defaultValue);

        bool GetBool(string key);

        void SetFloat(string key, float value);

        void SetInt(string key, int value);

        void SetString(string key, string value);

        void SetBool(string key, bool value);

        void Clear();

        void DeleteKey(string key);

        bool HasKey(string key);
    }
}
