/*
 * Coroutine that sends a GET with a JSON content type and an optional Authorization header, which
 * is added only when non-empty. result is cleared at the start and holds the response text once
 * the caller has finished yielding on Send.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace Dalsaza.Tool.Request {
    public class Get {
        public string result;
        public IEnumerator Send(string _url, string _authorization = "") {
            result = string.Empty;
            using (UnityWebRequest wwwAPI = UnityWebRequest.Get(_url)) {
                wwwAPI.SetRequestHeader("Content-Type", "application/json");
                if (_authorization != string.Empty)
                    wwwAPI.SetRequestHeader("Authorization", _authorization);
                yield return wwwAPI.SendWebRequest();
                Debug.Log(wwwAPI.downloadHandler.text);
                result = wwwAPI.downloadHandler.text;
                wwwAPI.Dispose();
            }
        }
    }
}
