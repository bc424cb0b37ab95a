/*
 * Keeps the chosen background-music slot in PlayerPrefs and plays or stops music for it. An index
 * equal to the list count means off, so cycling passes through every track and then silence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BgmManager : MonoBehaviour {

    private const string CURRENT_BGM_INDEX_SAVE_KEY = "CURRENT_BGM_INDEX_SAVE_KEY";

    public List<string> bgmNameList = new List<string>();

    public void PlayCurrentBgm() {
        var index = GetCurrentBgmIndex();
        if(bgmNameList.Count > index) {
            AudioManager.Instance.PlayBgm(bgmNameList[index]);
        } else {
            AudioManager.Instance.StopBgmImmediately();
        }
    }

    // 現在のインデックスをセーブから取得
    private int GetCurrentBgmIndex() {
        var index = PlayerPrefs.GetInt(CURRENT_BGM_INDEX_SAVE_KEY, 0);
        return index;
    }

    // 現在のBGMを取得
    public string GetCurrentBgmNoText() {

        var index = GetCurrentBgmIndex();
        if(bgmNameList.Count > index) {
            // A single track shows ON instead of 1; the off slot, or any larger saved index, shows
            // OFF.
            if(bgmNameList.Count == 1) {
                return "ON";
            }
            return (index+1).ToString();
        } else {
            return "OFF";
        }
    }

    // BGM選択インデックスをインクリメント
    public void ProgressCurrentBgmIndex() {

        var index = GetCurrentBgmIndex();

        // インクリメントしてはみ出ちゃったらリセット
        index++;
        // index may equal bgmNameList.Count, which is the off slot. Example with 3 names: 2
        // becomes 3 (off), then 3 becomes 4, which is above 3 and wraps to 0.
        if(index > bgmNameList.Count) {
            index = 0;
        }

        PlayerPrefs.SetInt(CURRENT_BGM_INDEX_SAVE_KEY, index);
    }

    // 有効なBGMがあるか
    public bool IsBgmAbailable() {
        var index = GetCurrentBgmIndex();
        if(bgmNameList.Count > index) {
            return true;
        }
        return false;
    }
}
