/*
 * Serves localized texts. Awake parses the JSON master once, and Get picks the key's entry in the
 * current language and fills {0}-style placeholders. The language is read from PlayerPrefs on
 * every call; it defaults to ja on a Japanese system and en otherwise. ChangeCurrentLangName
 * cycles it through the fixed list and saves it at once.
 */
using UnityEngine;
using LitJson;

/// <summary>
/// Texts of every key in each language, from Resources/Master/string_master.json.
/// Created on first access and kept across scene loads.
/// </summary>
public class StringMasterManager : MonoBehaviour
{
    private static readonly string[] LANG_NAMES = { "ja", "en" };
    private const string LANG_SAVE_KEY = "currentLangName";

    private static StringMasterManager _instance;
    private JsonData master;

    public static StringMasterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("StringMasterManager").AddComponent<StringMasterManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    void Awake()
    {
        master = JsonMapper.ToObject(Resources.Load<TextAsset>("Master/string_master").text);
    }

    // keyのテキストを現在の言語で返す。{0},{1}…はargsで置き換える
    public string Get(string key, params object[] args)
    {
        if (!master.ContainsKey(key))
        {
            Debug.LogError("String key not found: " + key);
            // An unknown key is logged and returned as its own text.
            return key;
        }
        string text = master[key][GetCurrentLangName()].ToString();
        if (args == null || args.Length == 0)
        {
            return text;
        }
        // For example, a text "Day {0}" with args 3 gives "Day 3".
        return string.Format(text, args);
    }

    public string GetCurrentLangName()
    {
        string defaultLang = Application.systemLanguage == SystemLanguage.Japanese ? "ja" : "en";
        return PlayerPrefs.GetString(LANG_SAVE_KEY, defaultLang);
    }

    // 次の言語に切り替えて保存
    public void ChangeCurrentLangName()
    {
        // Cycling: ja gives en and en gives ja; a saved name not in the list has index -1, so
        // (-1+1)%2 = 0 gives ja.
        int index = System.Array.IndexOf(LANG_NAMES, GetCurrentLangName());
        PlayerPrefs.SetString(LANG_SAVE_KEY, LANG_NAMES[(index + 1) % LANG_NAMES.Length]);
        PlayerPrefs.Save();
    }
}
