using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuController : MonoBehaviour
{


    public Slider loadingBar;
    public GameObject sliderUI;
    public GameObject astaSaDispara;
    AsyncOperation async;


    /// <summary>
    /// The level is a scene build index.
    /// </summary>
    public void ClickAsync(int level)
    {
        astaSaDispara.SetActive(false);
        sliderUI.SetActive(true);
        StartCoroutine(LoadLevelWithBar(level));
        

    }

    IEnumerator LoadLevelWithBar(int level)
    {
        async = SceneManager.LoadSceneAsync(level);
        while (!async.isDone)
        {
            // Progress stops at 0.9 until the scene activates, so the bar may not reach the top
            // before the switch.
            loadingBar.value = async.progress;
            yield return null;
        }
    }

    /// <summary>
    /// IAPController calls this when the store holds a receipt for the ads-free product.
    /// </summary>
    public void BuyAdsFree()
    {
        PlayerPrefs.SetInt("adsFree", 1);
    }

    // Use this for initialization
    private void Start()
    {


    }
}
