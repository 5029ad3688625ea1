/*
 * Loads the ScenePlay scene when ChangeScene is called.
 */
using UnityEngine;

public class PriroLixIntro : MonoBehaviour {	
    public void ChangeScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("ScenePlay");
    }
}
