/*
 * A coroutine for StartCoroutine: it shows this object with the given text, waits showSeconds (3
 * by default), then hides the object again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 游戏 30（Joker poker）中大奖的展示：显示奖金，停留后关闭
/// </summary>
public class UIGame30WinBouns : MonoBehaviour
{
    [SerializeField] private Text scoreText;
    [SerializeField] private float showSeconds = 3f;

    public IEnumerator ShowBouns(string score)
    {
        gameObject.SetActive(true);
        scoreText.text = score;
        yield return new WaitForSeconds(showSeconds);
        gameObject.SetActive(false);
    }
}
