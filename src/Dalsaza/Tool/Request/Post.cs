/*
 * Coroutine that POSTs a JSON string as raw UTF-8 bytes, with an Authorization header added only
 * when one is given. result is emptied at the start and set to the response text after the request
 * completes, so the caller reads it only after yielding on Send.
 */
using System.Collections;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

namespace Dalsaza.Tool.Request {
    public class Post {
        public string result;
        public IEnumerator Send(string _url, string _form, string _authorization = "") {
            result = string.Empty;
            using (UnityWebRequest wwwAPI = UnityWebRequest.Post(_url, "Post")) {
                byte[] bodyRaw = Encoding.UTF8.GetBytes(_form);
                wwwAPI.SetRequestHeader("Content-Type", "application/json");
                if (_authorization != string.Empty)
                    wwwAPI.SetRequestHeader("Authorization", _authorization);
                wwwAPI.disposeDownloadHandlerOnDispose = true;
                wwwAPI.disposeUploadHandlerOnDispose = true;
                using (UploadHandlerRaw uploadHandler = new UploadHandlerRaw(bodyRaw)) {
                    // The handler built from the placeholder body is disposed and replaced, so the
                    // bytes of _form are what gets sent.
                    wwwAPI.uploadHandler.Dispose();
                    wwwAPI.uploadHandler = uploadHandler;
                    yield return wwwAPI.SendWebRequest();
                    result = wwwAPI.downloadHandler.text;
                    wwwAPI.Dispose();
                }
            }
        }
    }
}
