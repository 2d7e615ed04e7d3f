/*
 * Lays out a pooled set of 3D number labels and recolors them to mark which numbers were right.
 * Init places the labels, Show fills as many as the list holds and hides the rest, and HideShower
 * and HideAllNumber recolor by index. countNumber records how many labels Show last filled.
 */
using LantaLin.Helper;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class ShowCountTrueController : MonoBehaviour, ObjectPoolInterface

{
    public Vector2 offset, spacing;
    public RTLTMPro.RTLTextMeshPro3D[] texts;
    public Animator[] ani;

    public int countNumber;
    public void Init()
    {
        countNumber = texts.Length;
        for (int i = 0; i < countNumber; i++)
        {
            // Passing i for both axes places the labels on a diagonal, each one step of spacing
            // from the last.
            texts[i].transform.position = Pos(i, i);
        }
    }

    internal void Show(List<int> list)
    {
        this.gameObject.SetActive(true);
        // Values past texts.Length are dropped, and unused labels are deactivated.
        countNumber = list.Count;
        for (int i = 0; i < texts.Length; i++)
        {
            if (i < countNumber)
            {
                texts[i].text = list[i].ToString();
                texts[i].gameObject.SetActive(true);
                texts[i].color = ThemeManager.theme.trueNumberColor;
            }
            else
            {
                texts[i].gameObject.SetActive(false);
            }
        }
    }

    private Vector2 Pos(int _x, int _y)
    {
        // With offset (1,2), spacing (0.5,-1) and index 2, this returns (2,0).
        return new Vector2(offset.x + spacing.x * _x, offset.y + spacing.y * _y);
    }

    internal void HideShower(List<bool> _numbers)
    {
        // _numbers lines up with texts and ani by index; entries beyond texts.Length are not
        // shown, as in Show. Only false entries play the Hide animation.
        for (int i = 0; i < _numbers.Count && i < texts.Length; i++)
        {
            texts[i].color = _numbers[i] ? ThemeManager.theme.trueNumberColor : ThemeManager.theme.falseNumberColor;
            if (!_numbers[i])
            {
                ani[i].SetTrigger("Hide");
            }
        }
    }

    public void HideAllNumber()
    {
        // Checking texts.Length as well protects against a countNumber set from a list longer than
        // the label array.
        for (int i = 0; i < countNumber && i < texts.Length; i++)
        {
            texts[i].color = ThemeManager.theme.falseNumberColor;
        }
    }
    public bool GetState()
    {
        return this.gameObject.activeSelf;
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    
}
