/*
 * Represents one grid cell that implements the pool interface. Make positions, scales and
 * activates it at a grid coordinate and resets its state to Fill. ChekClick tests a world point
 * against its collider. SetSprite records a new state, swaps sprites from the current theme and
 * can fire an animation.
 */
using LantaLin.Helper;
using UnityEngine;

public class PlaceController : MonoBehaviour, ObjectPoolInterface
{
    public enum Type
    {
        Fill,
        Empety,
        Flag,
        Explotion,
    }

    public enum TypeEffect
    {
        none,
        False,
        True,
        Fill,
    }

    /// <summary>
    /// Only SetSprite changes both this and the sprites; Make, ResetShow and ResetPlace set Fill
    /// without touching sr.sprite.
    /// </summary>
    public Type state;
    public SpriteRenderer sr;
    public SpriteRenderer flag;
    public Vector2Int pos;
    public BoxCollider2D box;
    public Animator ani;

    public void Make(int _x, int _y, Vector2 _pos, Vector2 _size)
    {
        transform.position = _pos;
        transform.localScale = _size;
        sr.color = Color.white;
        this.pos = new Vector2Int(_x, _y);
        gameObject.SetActive(true);
        ResetShow();
    }

    public bool ChekClick(Vector2 _pos)
    {
        return box.OverlapPoint(_pos);
    }

    public void SetSprite(Type _type, TypeEffect _typeEffect = TypeEffect.none)
    {
        state = _type;

        switch (_type)
        {
            case Type.Fill:
                flag.gameObject.SetActive(false);
                sr.sprite = ThemeManager.theme.fillSprite;
                break;

            case Type.Empety:
                flag.gameObject.SetActive(false);
                sr.sprite = ThemeManager.theme.empetySprite;
                break;
            // A flagged cell keeps the fill sprite underneath and shows the separate flag renderer
            // on top.
            case Type.Flag:
                flag.gameObject.SetActive(true);
                flag.sprite = ThemeManager.theme.flagSprite;
                sr.sprite = ThemeManager.theme.fillSprite;
                break;
            case Type.Explotion:
                flag.gameObject.SetActive(false);
                sr.sprite = ThemeManager.theme.explotionSprite;
                break;
        }

        // The effect runs after the sprite swap; none triggers no animation.
        switch (_typeEffect)
        {
            case TypeEffect.False:
                ShowFalse();
                break;
            case TypeEffect.True:
                ShowTrue();
                break;
            case TypeEffect.Fill:
                ShowFill();
                break;
        }
    }

    public void ResetShow()
    {
        state = Type.Fill;
    }

    /// <summary>
    /// Reports whether the cell's object is active, not its Type.
    /// </summary>
    public bool GetState()
    {
        return this.gameObject.activeSelf;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void ShowTrue()
    {
        ani.SetTrigger("True");
    }

    public void ShowFalse()
    {
        ani.SetTrigger("False");
    }

    public void ShowFill()
    {
        // Rebind returns the animator to its default state before Show plays.
        ani.Rebind();
        ani.Play("Show");
    }

    internal void ResetPlace()
    {
        state = Type.Fill;
    }
}
