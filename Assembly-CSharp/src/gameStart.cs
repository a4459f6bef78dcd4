/*
 * Start screen that picks the interface language from the installed UI culture, fixes number
 * formatting to en-US, and makes sure the data folder tree exists on disk. It also opens the
 * Spanish FAQ PDF from streaming assets and shows or hides the support dialog.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

using TMPro;
using System.IO;

public class gameStart : MonoBehaviour
{
    public GameObject dialog;

    //textos en pantalla
    public TMP_Text[] texts;
    void Start()
    {
        // Any culture name containing "es", such as es-ES, selects language 1; every other name
        // selects 0.
        if (System.Globalization.CultureInfo.InstalledUICulture.Name.Contains("es"))
            setLanguage(1);
        else
            setLanguage(0);

        // This makes later number formatting use '.' as the decimal separator, whatever the system
        // culture.
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");

        dialog.SetActive(false);
        // Parent folders are created first; each call does nothing if its folder already exists.
        createNrhbFolder();
        createNrhbDownloadFolder();
        createNrhbPosturographyFolder();

        MultilanguageManager.multilanguageManager.setTexts(texts);
        
    }


    public void setLanguage(int _currentLen)
    {
        MultilanguageManager.multilanguageManager.currentLen = _currentLen;
        MultilanguageManager.multilanguageManager.setTexts(texts);
    }
    // Update is called once per frame
    void Update()
    {

    }

    public void createNrhbFolder()
    {
        string path = "C:/NRHB";

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public void createNrhbDownloadFolder()
    {
        string path = "C:/NRHB/Downloads/";

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    public void createNrhbPosturographyFolder()
    {
        string path = "C:/NRHB/Downloads/Posturography";

        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// Nothing happens if the PDF is missing from streaming assets.
    /// </summary>
    public void showFaq()
    {
        string filePath = Application.streamingAssetsPath + "/" + "FAQ_sp" + ".pdf";

        Debug.Log("filepath: " + filePath);

        if (File.Exists(filePath))
        {
            Debug.Log("entra a aplication");
            Application.OpenURL(filePath);
        }

    }

    public void showSupport()
    {
        dialog.SetActive(true);
    }

    public void closeDialog()
    {
        dialog.SetActive(false);
    }


}
