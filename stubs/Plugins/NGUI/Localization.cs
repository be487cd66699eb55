// Plain stand-in for NGUI's Localization: the scene's one instance, its language files and the
// name of the language in use.
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInstance;

	/// <summary>
	/// The Localization of the scene, or null when there is none.
	/// </summary>
	public static Localization instance
	{
		get { return mInstance; }
	}

	public TextAsset[] languages;

	string mLanguage;

	/// <summary>
	/// Name of the language in use (the name of one of the language files).
	/// </summary>
	public string currentLanguage
	{
		get { return mLanguage; }
		set { mLanguage = value; }
	}

	void Awake ()
	{
		if (mInstance == null) mInstance = this;
	}

	void OnDestroy ()
	{
		if (mInstance == this) mInstance = null;
	}
}
