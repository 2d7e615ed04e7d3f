/*
 * Asset that stores sound categories and a play limit from 1 to 1000; its Save context menu item
 * calls Init on every category.
 */
using LantaLin.Client.Sound;
using UnityEngine;

[CreateAssetMenu(fileName = "Data_Sound", menuName = "ScriptableObjects/SoundData", order = 1)]
public class SoundData : ScriptableObject
{
    public class Sound2
    {
        public enum Sound
        {
            reza, ali
        }
    }

    [NonReorderable] public SoundController.SoundCategory[] categories;

    [Range(1, 1000)]
    public int maxPlay = 20;

    [ContextMenu("Save")]
    public void SaveData()
    {
        for (int i = 0; i < categories.Length; i++)
            categories[i].Init();
    }
}
