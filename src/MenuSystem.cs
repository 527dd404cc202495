using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuSystem : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void PlayAgain()
    {
        // Single mode replaces all loaded scenes, so the level restarts fresh.
        SceneManager.LoadScene("Level", LoadSceneMode.Single);
    }
}
