/*
 * Supplies localized text. Initialize loads a bundled fallback table from resources. loadLockit
 * asks the server for a language file URL, downloads the XML in a coroutine, fills a key-to-text
 * map and then runs the queued callbacks once. GetLockit checks the downloaded map first, then the
 * bundled table, and finally returns the key itself. A failure to fetch the file restarts the
 * game.
 */
#pragma warning disable 618
using UnityEngine;
using BRARIMEX.Core.Deprecated;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Linq;
using System.Linq;
using System;
using System.Diagnostics.CodeAnalysis;

public class LockitSystem : AGameSystem
{
	private Dictionary<string, string> lockits = null;
	private JS.Data localLockits;
	private Action onLoadedLockit;
	private string currentLanguageCode = null;

	public override void Initialize()
	{
		TextAsset textAsset = Resources.Load("localLockit", typeof(TextAsset)) as TextAsset;
		localLockits = JS.JSON.parse(textAsset.text);
	}

	/// <summary>
	/// Returns at once when a file for the same language is already loaded. Otherwise the callback
	/// is queued and a new request is sent, even if one is already pending.
	/// </summary>
	public void loadLockit(string languageCode, Action onGetLockit)
	{
		if (lockits != null && currentLanguageCode != null && currentLanguageCode.Equals(languageCode))
		{
			onGetLockit();
			return;
		}
		onLoadedLockit += onGetLockit;
		currentLanguageCode = languageCode;
		WWWForm form = new WWWForm();
		form.AddField("lang", languageCode);
		_.Service.callHttpPost(_.BuildParams.LangFileUrl(), onLockitResponse, form);
	}

	private void onLockitResponse(string resp)
	{
		if (resp == null)
		{
			// A null response is handled like any other failure to get the file.
			onErrorGettingLockit("onLockitResponse", "Lockit resp is null");
			return;
		}
		JS.Data json = JS.JSON.parse(resp);
		if (json["success"].AsBool())
		{
			string fileUrl = json["data"]["langfileUrl"].AsString();
			_.AsyncCall(loadLockitFile(fileUrl));
		}
		else
		{
			onErrorGettingLockit("parseLockit", "Parse lockit resp is false");
		}
	}

	private IEnumerator loadLockitFile(string url)
	{
		WWW www = new WWW(url);
		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			onErrorGettingLockit("loadLockitFile", "www load error: " + www.error);
			yield break;
		}
		XDocument doc = XDocument.Parse(www.text);
		XElement entriesElement = doc.Element("entries");
		if (entriesElement != null)
		{
			IEnumerable<XElement> entries = entriesElement.Elements();
			// Each child element's name becomes a key and its text the value, so <title>Hi</title>
			// maps title to Hi. Duplicate element names make ToDictionary throw.
			lockits = entries.ToDictionary(x => x.Name.LocalName, x => x.Value);
		}
		else
		{
			throw new Exception("Invalid XML format in lockit file!");
		}

		if (onLoadedLockit != null)
		{
			onLoadedLockit();
			onLoadedLockit = null;
		}
		else
		{
			Debug.LogWarning("OnLoadedLockit event is null");
		}
		yield break;
	}

	public bool lockitsLoaded
	{
		get
		{
			return lockits != null;
		}
	}

	public string GetLockit(string id)
	{
		if (id == null)
		{
			return id;
		}

		string res = id;
		if (lockits != null)
		{
			res = getRemoteLockit(id);
		}

		// A remote value equal to its key is treated as missing, so the bundled table is tried
		// next.
		if (res.Equals(id))
		{
			res = getLocalLockit(id);
		}

		// Both HTML <br> and a literal backslash-n become real line breaks.
		res = res.Replace("<br>", "\n").Replace("\\n", "\n");
		return res;
	}

	private string getRemoteLockit(string id)
	{
		if (lockits != null && lockits.ContainsKey(id))
		{
			return lockits[id];
		}
		return id;
	}

	private string getLocalLockit(string id)
	{
		if (localLockits != null)
		{
			string lang = GetPrefferedSystemLanguage();
			// Only pl, en and ru are looked up in the bundled table; any other language uses en.
			if (!lang.Equals("pl") && !lang.Equals("en") && !lang.Equals("ru"))
			{
				lang = "en";
			}
			if (!localLockits.GetProperty(id).data.IsNullValue)
			{
				return localLockits[id][lang].AsString();
			}
		}
		return id;
	}

	private void onErrorGettingLockit(string method, string errorMsg)
	{
		Debug.LogError(string.Format("Error while getting lockit file, method: {0}, msg: {1}", method, errorMsg));
		this.GetSystem<LoginSystem>().RestartGame();
	}

	public string GetPrefferedSystemLanguage()
	{
		string currentLang = this.GetSystem<SettingsSystem>().CurrentLang;
		return currentLang != null && currentLang != string.Empty ? currentLang : LanguageHelper.Get2LetterISOCodeFromSystemLanguage();
	}
}
