using System;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Clase cargadora de escenas. Se encarga de la carga síncrona y asíncrona de escenas y de almacenar los parámetros de carga de las mismas.
/// </summary>
public static class ScenesLoader
{


    /// <summary>
    /// Carga de una escena por su nombre, y los parámetros que se le envían.
    /// Nota: El nombre de la escena debe ser el de un fichero .unity existente.
    /// </summary>
    /// <param name="sceneName">Nombre de la escena a cargar (debe ser el nombre de un fichero .unity válido)</param>
    /// <param name="parameters">Parámetros que se le envían a la escena</param>
    public static void Load(string sceneName, Dictionary<String, String> parameters = null)
    {
        // Almacenamos los parámetros de la carga que acabamos de realizar.
        ScenesLoader.parameters = parameters;

        // Invocamos la carga de la escena.
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Carga de una escena sencilla, enviándole un parámetro de nombre "paramKey" y valor "paramValue"
    /// </summary>
    /// <param name="sceneName">Nombre de la escena a cargar (debe ser el nombre de un fichero .unity válido)</param>
    /// <param name="paramKey">Nombre de la clave del parámetro.</param>
    /// <param name="paramValue">Valor del parámetro</param>    
    public static void Load(string sceneName, string paramKey, string paramValue)
    {
        // Creamos el diccionario y lo inicializamos con una clave (paramKey) y su valor (paramValue)
        parameters = new Dictionary<string, string>();
        // This replaces any earlier parameters, so the loaded scene sees only this one pair.
        parameters.Add(paramKey, paramValue);
        // The parameters are stored before loading because the new scene reads them during its own
        // start-up.
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Carga asíncrona de la escena.
    /// </summary>    
    /// <param name="sceneName">Nombre de la escena a cargar (debe ser el nombre de un fichero .unity válido)</param>
    /// <param name="parameters">Parámetros que se le envían a la escena</param>
    public static AsyncOperation LoadAsync(string sceneName, Dictionary<string, string> parameters = null)
    {
        // Almacenamos los parámetros de la carga.
        ScenesLoader.parameters = parameters;

        // Devolvemos el objeto "future" de la carga asíncrona, para que los componentes pueda usarlo.
        return SceneManager.LoadSceneAsync(sceneName);
    }


    /// <summary>
    /// Carga asíncrona de una escena sencilla, enviándole un parámetro de nombre "paramKey" y valor "paramValue"
    /// </summary>
    /// <param name="sceneName">Nombre de la escena a cargar (debe ser el nombre de un fichero .unity válido)</param>
    /// <param name="paramKey">Nombre de la clave del parámetro.</param>
    /// <param name="paramValue">Valor del parámetro</param>    
    public static AsyncOperation LoadAsync(string sceneName, string paramKey, string paramValue)
    {
        // Creamos el diccionario y lo inicializamos con una clave (paramKey) y su valor (paramValue)
        parameters = new Dictionary<string, string>();
        // This replaces any earlier parameters, so the loaded scene sees only this one pair.
        parameters.Add(paramKey, paramValue);

        // Devolvemos el objeto "future" de la carga asíncrona, para que los componentes pueda usarlo.
        return SceneManager.LoadSceneAsync(sceneName);
    }

    /// <summary>
    /// Este método devolverá el diccionario con los parámetros existentes usados en la última carga de escena.
    /// </summary>
    /// <returns>Diccionario con los parámetros.</returns>
    public static Dictionary<String, String> getSceneParameters()
    {
        // Returns the shared dictionary itself, so changes made by the caller affect later
        // getParam calls. It is null before any load with parameters and after a Load without
        // them.
        return parameters;
    }

    /// <summary>
    /// Este método devuelve el valor de un parámetro en concreto.
    /// </summary>
    /// <param name="paramKey"> Clave del parámetro para obtener su valor</param>
    /// <returns></returns>
    public static string getParam(string paramKey)
    {
        // La primera vez esto es null y seguro que nadie estará pidiendo parámetros para la escena actual. 
        // Así que se devolverán cadenas vacías.
        if (parameters == null)
        {
            return "";
        }
        else
        {
            // Se devolverá el valor del parámetro, si existe. Si no, devolverá null.
            string value;
            parameters.TryGetValue(paramKey, out value);
            return value;
        }
    }

    public static void setParam(string paramKey, string paramValue)
    {
        // La primera vez esto es null, así que se crea el diccionario.
        if (parameters == null)
        {
            parameters = new Dictionary<string, string>();
        }

        // Add throws ArgumentException for a key that is already present, for example setting the
        // same key twice before the next load replaces the dictionary.
        parameters.Add(paramKey, paramValue);
    }

    public static void setParams(Dictionary<String, String> parameters = null)
    {
        // Almacenamos los parámetros de la carga que acabamos de realizar.
        ScenesLoader.parameters = parameters;
    }


    // Diccionario interno que guardará los parámetros de la última carga realizada.
    private static Dictionary<String, String> parameters;
}
