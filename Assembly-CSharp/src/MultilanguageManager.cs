using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// Singleton kept across scenes that hands every screen its texts in the current language. The
/// texts of each scene, in English and Spanish, are read from StreamingAssets/texts.json.
/// </summary>
public class MultilanguageManager : MonoBehaviour
{
    public static MultilanguageManager multilanguageManager;

    // 0 = English, 1 = Spanish
    public int currentLen;

    private Dictionary<string, MultilanguageText> sceneTexts = new Dictionary<string, MultilanguageText>();

    // Estructura Json del fichero de textos
    private class TextsFile
    {
        public MultilanguageText[] texts;
    }

    void Awake()
    {
        // A copy from a reloaded scene destroys itself, so the chosen language survives.
        if (multilanguageManager != null && multilanguageManager != this)
        {
            Destroy(this.gameObject);
            return;
        }
        multilanguageManager = this;
        DontDestroyOnLoad(this.gameObject);

        string path = Path.Combine(Application.streamingAssetsPath, "texts.json");
        TextsFile file = JsonUtility.FromJson<TextsFile>(File.ReadAllText(path));
        foreach (MultilanguageText entry in file.texts)
        {
            sceneTexts[entry.scene] = entry;
        }
    }

    /// <summary>
    /// Texts of a scene in the current language, in the order its screen lists them.
    /// </summary>
    public string[] getTexts(string scene)
    {
        return sceneTexts[scene].get(currentLen);
    }

    /// <summary>
    /// Writes the active scene's texts, in order, to the given text fields.
    /// </summary>
    public void setTexts(TMP_Text[] texts)
    {
        fill(texts, getTexts(SceneManager.GetActiveScene().name));
    }

    /// <summary>
    /// Texts of an exercise scene: tutorial, error and finish notices, by index.
    /// </summary>
    public string[] setTextsPosturographyLoS(string scene)
    {
        return getTexts(scene);
    }

    /// <summary>
    /// New patient screen: its texts, and the dropdowns with their 'not chosen' entry at index 0,
    /// the twelve months and the first numSexes sexes.
    /// </summary>
    public void setTextsCreateUser(TMP_Text[] texts, TMP_Dropdown ddDia, TMP_Dropdown ddMes, TMP_Dropdown ddAnyo, TMP_Dropdown ddSexo, int numSexes)
    {
        fill(texts, getTexts("nuevoUsuario"));

        // 0 dia, 1 mes, 2 año, 3 sexo, 4 a 15 meses, 16 en adelante sexos
        string[] options = getTexts("nuevoUsuarioDropdowns");
        ddDia.options.Add(new TMP_Dropdown.OptionData(options[0]));
        ddMes.ClearOptions();
        ddMes.options.Add(new TMP_Dropdown.OptionData(options[1]));
        for (int i = 4; i < 16; i++)
        {
            ddMes.options.Add(new TMP_Dropdown.OptionData(options[i]));
        }
        ddAnyo.options.Add(new TMP_Dropdown.OptionData(options[2]));
        ddSexo.options.Add(new TMP_Dropdown.OptionData(options[3]));
        for (int i = 0; i < numSexes; i++)
        {
            ddSexo.options.Add(new TMP_Dropdown.OptionData(options[16 + i]));
        }
    }

    private void fill(TMP_Text[] texts, string[] values)
    {
        for (int i = 0; i < texts.Length && i < values.Length; i++)
        {
            texts[i].text = values[i];
        }
    }
}
