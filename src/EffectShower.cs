using System.Collections;
using LantaLin.Helper;
using UnityEngine;

/// <summary>
/// A pooled effect: shows the variant the flag picks at a position, then hides after lifeTime.
/// </summary>
public class EffectShower : MonoBehaviour, ObjectPoolInterface
{
    public GameObject trueEffect, falseEffect;
    public float lifeTime = 1;

    public void Show(Vector2 _pos, bool _type)
    {
        transform.position = _pos;
        trueEffect.SetActive(_type);
        falseEffect.SetActive(!_type);
        gameObject.SetActive(true);
        StartCoroutine(HideLater());
    }

    IEnumerator HideLater()
    {
        yield return new WaitForSeconds(lifeTime);
        Hide();
    }

    public bool GetState()
    {
        return gameObject.activeSelf;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
