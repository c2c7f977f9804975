using UnityEngine;

/// <summary>
/// Start and Update do nothing; only the static method is used.
/// </summary>
public class Util : MonoBehaviour
{
  // Use this for initialization
  void Start()
    {
  
    }
  
    // Update is called once per frame
    void Update()
    {
  
    }

    /// <summary>
    /// Metodo che verifica la lingua del sistema.
    /// </summary>
    /// <returns>Ritorna la lingua.</returns>
    public static string GetSystemLanguage(){
      // Every language not listed falls back to "en", and any Portuguese maps to "pt-BR".
      if (Application.systemLanguage == SystemLanguage.German)
      {
        return "de";
      }
      else if (Application.systemLanguage == SystemLanguage.Spanish)
      {
        return "es";
      }
      else if (Application.systemLanguage == SystemLanguage.French)
      {
        return "fr";
      }
      else if (Application.systemLanguage == SystemLanguage.Portuguese)
      {
        return "pt-BR";
      }else if (Application.systemLanguage == SystemLanguage.Italian)
      {
        return "it";
      }else if (Application.systemLanguage == SystemLanguage.Russian)
      {
        return "ru";
      }
      else
      {
        return "en";
      }
    }
}
