using System;
using UnityEngine;

/// <summary>
/// Makes its theme the one every board and tile reads through ThemeManager.theme.
/// </summary>
public class ThemeManager : MonoBehaviour
{
    public static Theme theme;
    [SerializeField] Theme data;

    public void Init()
    {
        theme = data;
    }

    [Serializable]
    public class Theme
    {
        public Sprite fillSprite, empetySprite, flagSprite, explotionSprite, tableSprite, tableBackSprite;
        public Color easyLevelBackColor, normalLevelBackColor, hardLevelBackColor, expertLevelBackColor;
        public Color easyLevelLockColor, normalLevelLockColor, hardLevelLockColor, expertLevelLockColor;
        public Color trueNumberColor, falseNumberColor;
    }
}
