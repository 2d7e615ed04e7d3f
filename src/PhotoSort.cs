/*
 * Editor tool that builds level tiles from an array of sprite parts. Each tile goes where its part
 * sits inside the source texture. The resulting tiles are handed to the SeasonController on the
 * same object.
 */
using LantaLin.Helper.Singleton;
using UnityEngine;

public class PhotoSort : MonoBehaviour
{
    public int pixel = 20;
    public LevelController prefab;
    public LevelController[] levels;
    public Sprite[] parts;
    int length;

    [ContextMenu("Make Levels")]
    void Make()
    {
       for (int i = 0; i < levels.Length; i++)
       {
           // Earlier tiles are destroyed first, so Make can be run again without leaving
           // duplicates.
           DestroyImmediate(levels[i].gameObject);
           
       }
        length = parts.Length;

        levels = new LevelController[length];
        for (int i = 0; i < parts.Length; i++)
        {
            levels[i] = Instantiate(prefab, transform);
           

            levels[i].transform.position = FindPos(parts[i]);

            levels[i].Init(i, parts[i], SeasonManager.TypeLevel.Easy);
        }


        SeasonController seasonController = this.GetComponent<SeasonController>();
        seasonController.levels = levels;
    }

    [ContextMenu("UpdateValue")]
    void UpdateValue()
    {
        for (int i = 0; i < levels.Length; i++)
        {
            levels[i].UpdateData(pixel);

        }
    }

    [ContextMenu("Delete Data")]
    public void DeleteData()
    {
        // Deletes every PlayerPrefs entry, not only the ones this component uses.
        PlayerPrefs.DeleteAll();
        print("Delete Data");
     
    }

    /// <summary>
    /// Centre of the sprite's texture rect in world units, scaled by this transform. For example, a
    /// rect at x 100, width 50 and 100 pixels per unit at scale 1 lands 1.25 right of this object.
    /// </summary>
    Vector2 FindPos(Sprite _sprite)
    {
        Vector2 vector2 = transform.position;

        vector2.x += ((_sprite.textureRect.x + _sprite.textureRect.width / 2) / _sprite.pixelsPerUnit) *
            transform.lossyScale.x;

        vector2.y += ((_sprite.textureRect.y + _sprite.textureRect.height / 2) / _sprite.pixelsPerUnit) *
            transform.lossyScale.y;

        return vector2;
    }
}
