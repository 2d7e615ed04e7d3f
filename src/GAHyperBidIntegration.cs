/*
 * MonoBehaviour whose impression listener is empty and never calls the callback.
 */
using System;


using UnityEngine;


public class GAHyperBidIntegration : MonoBehaviour{

    public static void ListenForImpressions(Action<string> callback)
    { }

}
