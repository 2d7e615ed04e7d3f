/*
 * Marks inspector fields with a group name and a flag for folding everything, for use by a
 * property drawer.
 */
using UnityEngine;
public class FoldoutAttribute : PropertyAttribute
{
    public string name;
    public bool foldEverything;
    public FoldoutAttribute(string name, bool foldEverything = false)
    {
        this.foldEverything = foldEverything;
        this.name = name;
    }
}
