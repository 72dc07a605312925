using UnityEngine;
using UnityEngine.SceneManagement;

public class EnterGame : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void EnterGameScene()
    {
        // The scene name must match a scene in the build settings.
        SceneManager.LoadScene("Game");
    }
}
