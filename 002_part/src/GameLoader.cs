/*
 * Runs a loading panel whose bar fills over `waitTime` seconds, while a coroutine cycles the label
 * through dot counts every half second until the bar is full.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameLoader : MonoBehaviour {

    public GameObject loadingPanel;
    public Image loader;
    public Text loadingText;

    private int dotCounter;
    private float waitTime = 5.0f;
    private bool loadingFull = true;
    private string str = "Loading";

    void Start() {
        Debug.Log("I M Loader");
        loadingFull = false;
        loader.fillAmount = 0;
        loadingPanel.SetActive(true);
        // The coroutine's first step runs here with `dotCounter` still 0, so the label cycles "",
        // ".", "..", "...", then back to "".
        StartCoroutine(TextChange());
        dotCounter = 1;
    }

    void Update() {
        if (loadingFull == false) {
            loader.fillAmount += 1.0f / waitTime * Time.deltaTime;
            // `fillAmount` is clamped to 1, so this equality is eventually reached.
            if (loader.fillAmount == 1) {
                loadingFull = true;
                loadingPanel.SetActive(false);
            }
        }
    }

    private IEnumerator TextChange() {
        str = string.Empty;
        for (int j = 1; j <= dotCounter; ++j) {
            str += ".";
        }

        dotCounter++;
        if (dotCounter > 3)
            dotCounter = 0;

        loadingText.text = str;

        yield return new WaitForSeconds(0.5f);
        if (!loadingFull)
            StartCoroutine(TextChange());
    }
}
