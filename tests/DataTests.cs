/*
 * Checks that DataManager stores int, string, bool and float values by key, that a second write to
 * a key replaces the first, and that the database file exists under the data path. Reads of keys
 * it lacks fall back to PlayerPrefs and then to the given default.
 */
using LantaLin.Data;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class DataTests
    {
        [Fact]
        public void TypedValuesRoundTripThroughTheDatabaseWithPrefsFallback()
        {
            Application.dataFolderSetting = Play.NewFolder();
            GameScene.Install();
            DataManager.DeleteAll();
            DataManager.SetInt("i", 7);
            DataManager.SetInt("i", 8);
            DataManager.SetString("s", "text");
            DataManager.SetBool("b", true);
            DataManager.SetFloat("f", 1.5f);
            Assert.Equal(8, DataManager.GetInt("i"));
            Assert.Equal("text", DataManager.GetString("s"));
            Assert.True(DataManager.GetBool("b"));
            Assert.Equal(1.5f, DataManager.GetFloat("f"));
            Assert.True(System.IO.File.Exists(Application.dataPath + "/LantaLin/Editor/sgwjwlkldjia.s3db"));
            PlayerPrefs.SetInt("onlyPrefs", 3);
            Assert.Equal(3, DataManager.GetInt("onlyPrefs"));
            // The second argument is returned because "missing" is in neither store.
            Assert.Equal(4, DataManager.GetInt("missing", 4));
        }
    }
}
