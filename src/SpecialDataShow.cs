/*
 * Asset that mirrors values from the static SpecialData class for display. Load copies the game
 * name, game id and ads key and lists the names of the Reason enum, while Save only logs.
 */
using LantaLin;
using static LantaLin.SpecialData;
using UnityEngine;

[CreateAssetMenu(fileName = "Data_Game", menuName = "ScriptableObjects/DataGame", order = 1)]
public class SpecialDataShow : ScriptableObject
{
    [Header("-> Main")]
    public string gameName;
    public int gameId;
    [Header("-> ADS")]
    [TextArea(1, 2)]
    public string keyAds;
    [Header("-> Game Analatic")]
    public string[] resons;

    internal void Save()
    {
        Debug.Log("Save");
    }

    internal void Load()
    {
        gameName = keyGame;
        gameId = GameID;
        keyAds = SpecialData.keyAds;
        resons = System.Enum.GetNames(typeof(Reason));
        Debug.Log("Load");
    }
}
