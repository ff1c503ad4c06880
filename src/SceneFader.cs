using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneFader : MonoBehaviour
{
    public Animator animator;
    public float fadeSeconds = 1f;
    bool fading;

    public void FadeToLevel(int levelIndex)
    {
        // Gas calls this on every frame once its time is up, so only the first call fades and loads.
        if (fading)
            return;
        fading = true;
        animator.SetTrigger("FadeOut");
        StartCoroutine(LoadAfterFade(levelIndex));
    }

    IEnumerator LoadAfterFade(int levelIndex)
    {
        yield return new WaitForSeconds(fadeSeconds);
        SceneManager.LoadScene(levelIndex);
    }
}
