using System.Data.Common;
using UnityEngine;
using UnityEngine.SceneManagement;


public class login : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        }



    /// <summary>
    /// Sets MainLanguage to 0, which means Spanish.
    /// </summary>
    public void buttonSpanish()
    {
    staticDataScript.MainLanguage = 0;
    }

    /// <summary>
    /// Sets MainLanguage to 1, which means English.
    /// </summary>
    public void buttonEnglish()
    {
    staticDataScript.MainLanguage = 1;
    }


}
