/*
 * Impression listener with an empty body; the callback is never called.
 */
using System;


using UnityEngine;


public class GAFyberIntegration
{
    public static void ListenForImpressions(Action<string> callback)
    {

    }

}
