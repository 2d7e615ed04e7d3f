/*
 * Navigation button roles, with NotDefined as the default zero value.
 */
using UnityEngine;

public enum ButtonTypes {
    NotDefined,
    Previous,
    Next,
}
