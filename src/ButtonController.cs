/*
 * Turns a mouse press and release over a 2D collider into a click: a press inside tints the
 * sprite, and a release inside after such a press runs the assigned action.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ButtonController : MonoBehaviour
{
   public SpriteRenderer sr;
   public Color  normalColor;
   public Color pressedColor;
   public UnityAction action;
   public TextMeshPro text;
   public TextMeshPro text2;
   public BoxCollider2D box;
   /// <summary>
   /// Set only when the press began inside the box, so a drag that starts outside and ends inside
   /// does not fire the action.
   /// </summary>
   bool click;
    public void Init(UnityAction _event,string _text="",string _text2="")
    {
        action = _event;
        // An empty string leaves the label's current text unchanged.
        if (_text != "")
            text.text = _text;
        if (_text2 != "")
            text2.text = _text2;
    
    }
        private void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
           if( box.OverlapPoint( Camera.main.ScreenToWorldPoint(Input.mousePosition)) )
            {
                click = true;
                sr.color = pressedColor;
            }
           
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (box.OverlapPoint(Camera.main.ScreenToWorldPoint(Input.mousePosition)) && click)
            {
                action.Invoke();
            }
            // Any release resets the flag and colour, whether or not the action ran.
            click = false;
            sr.color = normalColor;
        }
    }
}
