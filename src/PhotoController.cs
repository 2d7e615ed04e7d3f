/*
 * Flies a photo sprite toward a target while scaling its renderer from a start scale to a target
 * scale, in step with the distance covered, then runs an optional one-shot callback on arrival.
 * Born starts such a flight from the current position, and SetPos places the photo at once. Init
 * hides the object and fetches its Animator.
 */
using LantaLin.Helper.Singleton;
using UnityEngine;
using UnityEngine.Events;

public class PhotoController : MonoBehaviour
{
    public float speed = 5;
    public float speedScale = 10;
    public bool move;
    public Vector3 target;
    public Vector3 targetScale;
    public Vector3 firstScale;
    /// <summary>
    /// Start-to-target distance measured in Born; when it is zero, no scaling is applied.
    /// </summary>
    float distance;
    public Animator ani;
    UnityAction action;

    [SerializeField]
    public SpriteRenderer sr;



    private void LateUpdate()
    {
        if (move)
        {
            Move();
        }
    }

    void Move()
    {
        transform.position = Vector3.MoveTowards(transform.position, target, Time.deltaTime * speed);
        if (distance != 0)
        {
            // The lerp fraction is the distance covered over the total. For example, a total of 4
            // with 1 left gives 0.75 of the way to targetScale.
            sr.transform.localScale = Vector3.Lerp(firstScale, targetScale, (distance - Vector2.Distance(transform.position, target)) / distance);
        }
        if (transform.position == target)
        {
            move = false;
            if (action != null)
            {
                action.Invoke();
                // Cleared after use, so the callback runs once for each Born or SetPos.
                action = null;
            }
        }
    }

    public void Init()
    {
        gameObject.SetActive(false);
        ani = GetComponent<Animator>();
    }

    public void Born(Vector2 _target,Vector2 _scale, UnityAction _eaction = null)
    {
        gameObject.SetActive(true);
        target = _target;
        // Start scale comes from the renderer's transform, which the lerp writes to.
        firstScale=sr.transform.localScale;
        targetScale = _scale;
        distance = Vector2.Distance(transform.position, target);
        action = _eaction;
        move = true;
    }
    public void SetPos(Vector2 _pos,Vector2 _scale, UnityAction _eaction = null)
    {
        gameObject.SetActive(true);
        transform.position = target = _pos;
        sr.transform.localScale = targetScale = firstScale = _scale;
        action = _eaction;
        // Move stays on while the position already equals the target, so the next frame ends the
        // move and fires the callback.
        move = true;
    }
    public void JustSetPos(Vector2 _pos)
    {
        transform.position = target = _pos;
    }

    public void SetAnimation(string _name)
    {
        ani.Play(_name);
    }
    public void SetPhoto(Sprite _sprite)
    {
        sr.sprite = _sprite;
    }

    public void SetParent(Transform _parent)
    {
        transform.parent = _parent;
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
