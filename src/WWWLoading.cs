/*
 * Downloads one URL through its own GameObject. CreateLoading makes the object, and DownloadObject
 * stores the callback and key and starts a coroutine. The coroutine waits for the WWW request,
 * then builds the result, calls back and destroys the object. The object survives scene loads.
 */
using UnityEngine;
using System;
using System.Collections;

public class WWWLoading : MonoBehaviour
{
	#region Static methods

	public static WWWLoading CreateLoading()
	{	
		GameObject obj = new GameObject("WWWLoading", typeof(WWWLoading));

		return obj.GetComponent<WWWLoading>();
	}

	#endregion

	#region Protected variables

	protected Action<WWWLoadingObject, string>	_callBack;
	protected string								_key;

	#endregion

	#region MonoBehaviour

	public void Start()
	{
		DontDestroyOnLoad(gameObject);
	}

	#endregion

	#region Public methods

	public void DownloadObject(string link, Action<WWWLoadingObject, string> callBack, string key = "")
	{
		_callBack = callBack;
		// An empty key falls back to the link, so results can be matched by URL.
		if(key == string.Empty) {
			_key = link;
		} else {
			_key = key;
		}
		StartCoroutine(DownloadCoroutine(link));
	}

	#endregion

	#region Protected methods

	private IEnumerator DownloadCoroutine(string link)
	{
		WWW www = new WWW(link);
		yield return www;
		ObjectLoaded(www); 
	}

	private void ObjectLoaded(WWW www)
	{
		WWWLoadingObject obj = new WWWLoadingObject();
		obj.key = _key;
		obj.www = www;
		obj.error = WWWLoadingError.None;
		if(www.error != null) {
			obj.error = WWWLoadingError.WWWError;
		}
		
		if(_callBack != null) {
			_callBack(obj, _key);
		}

		// Runs after the callback, so each instance serves a single download.
		Destroy(gameObject);
	}

	#endregion
}
