/*
 * Draws one level tile on a season map: its number, its sprite, a coloured backing and a lock
 * icon, with colours taken from ThemeManager by difficulty. Init sets the tile up for a level
 * index. UpdateData reapplies the theme colours and recomputes scales from the sprite already
 * assigned. Show refreshes that data, then sets the number, the Animator's Show flag, and whether
 * the lock or the number is visible.
 */
using RTLTMPro;
using UnityEngine;

public class LevelController : MonoBehaviour
{
    /// <summary>
    /// Difficulty of this level; it picks the theme colours and is read by SeasonManager to label
    /// the level and set its easy flag.
    /// </summary>
    public SeasonManager.TypeLevel type;
    public SpriteRenderer sr;
    public SpriteRenderer back;
    public SpriteRenderer lockSr;
    public RTLTextMeshPro3D text;
    public Animator ani;
    /// <summary>
    /// Pixel margin taken off the sprite width when sizing the backing.
    /// </summary>
    public int pixelOrder = 10;


    public void Init(int _level, Sprite _sprite, SeasonManager.TypeLevel _type)
    {
        // The level index is zero-based and the shown values add one, so index 0 becomes Level_1
        // and displays 1.
        name = "Level_" + (_level + 1);
        type = _type;
        text.text = (_level + 1).ToString();
        sr.sprite = _sprite;
        // Backing scale is the sprite width in world units minus pixelOrder pixels. For example, a
        // 200 px sprite at 100 pixels per unit with pixelOrder 10 gives 2 − 0.1 = 1.9.
        back.transform.localScale = Vector3.one * _sprite.textureRect.width / _sprite.pixelsPerUnit-
            Vector3.one*pixelOrder/ _sprite.pixelsPerUnit;

        // The lock icon is a fifth of the sprite's world width, which is 0.4 for that same 200 px
        // sprite.
        lockSr.transform.localScale = Vector3.one * _sprite.textureRect.width / _sprite.pixelsPerUnit/5;
        ani.SetBool("Show", false);

        // An unlisted type keeps the current colours; the text and the lock always share one
        // colour.
        switch (type)
        {
            case SeasonManager.TypeLevel.Easy:
                back.color = ThemeManager.theme.easyLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.easyLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Normal:
                back.color = ThemeManager.theme.normalLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.normalLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Hard:
                back.color = ThemeManager.theme.hardLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.hardLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Expert:
                back.color = ThemeManager.theme.expertLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.expertLevelLockColor;
                break;
            default:
                break;
        }

    }
    /// <summary>
    /// Same colour and scale work as Init, but it reads the sprite already on sr, so it can run
    /// again after the theme or the sprite changes.
    /// </summary>
    public void UpdateData()
    {
        switch (type)
        {
            case SeasonManager.TypeLevel.Easy:
                back.color = ThemeManager.theme.easyLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.easyLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Normal:
                back.color = ThemeManager.theme.normalLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.normalLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Hard:
                back.color = ThemeManager.theme.hardLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.hardLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Expert:
                back.color = ThemeManager.theme.expertLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.expertLevelLockColor;
                break;
            default:
                break;
        }

        back.transform.localScale = Vector3.one * sr.sprite.textureRect.width / sr.sprite.pixelsPerUnit -
            Vector3.one * pixelOrder / sr.sprite.pixelsPerUnit;

        lockSr.transform.localScale = Vector3.one * sr.sprite.textureRect.width / sr.sprite.pixelsPerUnit / 5;
    }
    /// <summary>
    /// Sizes the backing with the given margin instead of pixelOrder, and leaves the field
    /// unchanged.
    /// </summary>
    public void UpdateData(int _pixelOrder)
    {
        switch (type)
        {
            case SeasonManager.TypeLevel.Easy:
                back.color = ThemeManager.theme.easyLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.easyLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Normal:
                back.color = ThemeManager.theme.normalLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.normalLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Hard:
                back.color = ThemeManager.theme.hardLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.hardLevelLockColor;
                break;
            case SeasonManager.TypeLevel.Expert:
                back.color = ThemeManager.theme.expertLevelBackColor;
                text.color = lockSr.color = ThemeManager.theme.expertLevelLockColor;
                break;
            default:
                break;
        }

        back.transform.localScale = Vector3.one * sr.sprite.textureRect.width / sr.sprite.pixelsPerUnit -
            Vector3.one * _pixelOrder / sr.sprite.pixelsPerUnit;

        lockSr.transform.localScale = Vector3.one * sr.sprite.textureRect.width / sr.sprite.pixelsPerUnit / 5;
    }

    /// <summary>
    /// _type drives the Animator flag, _lock shows the lock icon in place of the number, and a
    /// _fontSize of 0 keeps the current size.
    /// </summary>
    public void Show(bool _type, bool _lock, int _level,int _fontSize =0)
    {
        // Runs UpdateData first so the colours follow the current theme each time the tile is
        // shown.
        UpdateData();
        if (_fontSize!=0)
        {
            text.fontSize = _fontSize;
        }
        text.text =( _level+1).ToString();
        ani.SetBool("Show", _type);
        if (_lock)
        {
            lockSr.enabled = true;
            text.enabled = false;
        }
        else
        {
            lockSr.enabled = false;
            text.enabled = true;
        }
    }
}
