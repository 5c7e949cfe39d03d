using UnityEngine;

/// <summary>
/// Keeps the saved game in PlayerPrefs.
/// </summary>
public class SaveController : MonoBehaviour
{

    /// <summary>
    /// Reads the saved game. The tutorial shows until LevelController saves that it was seen.
    /// </summary>
    public void LoadData()
    {
        GameController.showTutorial = PlayerPrefs.GetInt("showTutorial", 1) == 1;
    }

    /// <summary>
    /// Deletes every saved value and loads the defaults.
    /// </summary>
    public void DeleteData()
    {
        PlayerPrefs.DeleteAll();
        LoadData();
    }
}
