/*
 * Loads scenes through a lazily made singleton and records the active scene before each load.
 * Callers can then ask whether they came from a given scene.
 */
using UnityEngine.SceneManagement;
/// <summary>
/// Loads scenes and remembers the scene that was left.
/// </summary>
public class SceneChanger
{
    private static SceneChanger _instance;
    private string _previousScene;
    public static SceneChanger Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SceneChanger();
            }
            return _instance;
        }
    }
    public void LoadScene(string sceneName)
    {
        // The name is read before LoadScene, so it records the scene being left.
        _previousScene = SceneManager.GetActiveScene().name;
        SceneManager.LoadScene(sceneName);
    }
    /// <summary>
    /// This is false until the first LoadScene through this class.
    /// </summary>
    public bool HasPreviousScene() => !string.IsNullOrEmpty(_previousScene);
    public bool IsPreviousScene(string sceneName) => _previousScene == sceneName;
}
