/*
 * Shows one season's level tiles and progress bar; on completion it fills the bar, then hides the
 * bar and plays the season's finished animation.
 */
using UnityEngine;
using UnityEngine.Events;

public class SeasonController : MonoBehaviour
{
    public int sizeFont = 5;
    public LevelController[] levels;
    public Animator ani;
    public ProgesBar progesbar;

    internal void Show(int _level, int _levelShower)
    {
        // _level is the overall level and _levelShower the position within this season, so their
        // difference is the overall index of this season's first tile.
        int startLevel = _level - _levelShower;
        int all = levels.Length;
        gameObject.SetActive(true);
        for (int i = 0; i < all; i++)
        {
            // Tiles before the current one are revealed, later ones are locked, and the current
            // one is neither.
            levels[i].Show(i < _levelShower, i > _levelShower, startLevel + i, sizeFont);
        }
        progesbar.Show(_levelShower, levels.Length);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowCompleted()
    {
        progesbar.Show(1, 1, delegate
        {
            ani.SetBool("Show", true);
            progesbar.gameObject.SetActive(false);
        });
    }
}
