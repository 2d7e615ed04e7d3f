/*
 * Takes an impression callback, but the body is empty and never calls it.
 */
using System;


using UnityEngine;


public class GAAequusIntegration
{
    public static void ListenForImpressions(Action<string, string> callback)
    {

    }

}
