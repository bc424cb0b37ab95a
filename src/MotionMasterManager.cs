/*
 * Maps animation names to Spine motion settings read from a JSON master file. Instance creates the
 * holder on first use, Awake parses the array and indexes it by name, and Get looks names up.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

[System.Serializable]
public class MotionMaster
{
    public string name = string.Empty;
    public string motion = string.Empty;
    public int layer;
    public bool is_loop;
    public string next_trigger = string.Empty;
}

/// <summary>
/// The Spine motion of each animation name, from Resources/Master/motion_master.json.
/// Created on first access and kept across scene loads.
/// </summary>
public class MotionMasterManager : MonoBehaviour
{
    private static MotionMasterManager _instance;
    private Dictionary<string, MotionMaster> master = new Dictionary<string, MotionMaster>();

    public static MotionMasterManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameObject("MotionMasterManager").AddComponent<MotionMasterManager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    void Awake()
    {
        foreach (MotionMaster data in JsonMapper.ToObject<MotionMaster[]>(Resources.Load<TextAsset>("Master/motion_master").text))
        {
            // When names repeat, the later entry wins.
            master[data.name] = data;
        }
    }

    // 見つからない名前は空のmotionとnext_triggerを返す
    public MotionMaster Get(string name)
    {
        MotionMaster data;
        if (name != null && master.TryGetValue(name, out data))
        {
            return data;
        }
        // An unknown or null name gets a fresh default on each call: besides the empty motion and
        // next_trigger, layer is 0 and is_loop is false.
        return new MotionMaster();
    }
}
