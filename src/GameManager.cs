using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    // Método para salir del juego
    public void QuitGame()
    {
        Debug.Log("👋 Saliendo del juego...");
        
        #if UNITY_EDITOR
            UnityEditor.EditorApplication.isPlaying = false;
        #else
            Application.Quit();
        #endif
    }

    // Método para reiniciar el juego (recargar escena actual)
    public void RestartGame()
    {
        Debug.Log("🔄 Reiniciando el juego...");
        
        // Obtener el índice de la escena actual
        int currentSceneIndex = SceneManager.GetActiveScene().buildIndex;
        
        // Recargar la escena actual
        SceneManager.LoadScene(currentSceneIndex);
    }

    // Método alternativo para reiniciar cargando una escena específica por nombre
    public void RestartGameByName(string sceneName)
    {
        Debug.Log($"🔄 Reiniciando el juego: {sceneName}");
        
        if (!string.IsNullOrEmpty(sceneName))
        {
            SceneManager.LoadScene(sceneName);
        }
        else
        {
            Debug.LogWarning("⚠️ No se especificó un nombre de escena válido.");
        }
    }
}
