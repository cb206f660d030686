using System.Collections;
using UnityEngine;

/// <summary>
/// Server settings (base URL and language) and the one way every loader talks to the server:
/// m_DomainName + api + "/?session=" + session + params, answered by {"status": ..., "data": ...}.
/// </summary>
public class APIManagerSCR : SingletonMonoBehaviour<APIManagerSCR> {
	public string m_DomainName;			// サーバのURL(設定)
	public int m_LanguageID;			// 0:日本語 1:英語
	public string[] m_ErrorText = new string[2]{"通信エラーが発生しました", "Network error"};

	void Awake() {
		m_LanguageID = (Application.systemLanguage == SystemLanguage.Japanese) ? 0 : 1;
	}

	/// <summary>
	/// Calls the api; a reply whose status is not "success" shows the error message and ends here,
	/// otherwise onSuccess gets the data field.
	/// </summary>
	public IEnumerator _Request(string api, string param, System.Action<JSONObject> onSuccess) {
		string url = m_DomainName + api + "/?session=" + UserStatusSCR.Instance.m_Session + param;
		string res = string.Empty;

		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error) || string.IsNullOrEmpty(www.text)) {
			res = "error";
		} else {
			res = www.text;
		}
		JSONObject json = new JSONObject(res);

		//Error
		JSONObject status = json.GetField("status");
		if (status == null || status.str != "success") {
			ErrorMessageManagerSCR.Instance._ErrorMessage(m_ErrorText[m_LanguageID], Color.red);
			yield break;
		}
		onSuccess(json.GetField("data"));
	}
}
