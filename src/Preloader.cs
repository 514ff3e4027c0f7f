/*
 * Shows a loading bar while scenes load one after another, then waits for the object cache in its
 * scene to finish loading. LoadGame pushes a target percentage forward and Update eases the drawn
 * bar toward it each frame. When every step is done it raises loadingCompleted and destroys its
 * own object, which it kept alive across the loads.
 */
using UnityEngine;
using System.Collections;

public class Preloader : MonoBehaviour
{

    public UISprite loadingBar;
    public int[] levelToLoadIndex = new int[] { 1, 2, 3 };
    public int sceneContainingObjectCache = 2;

    public Animation playOnceOnLaunch;

    /// <summary>
    /// Starting at 0.1 sends the bar toward 10% at once, since the target only ever rises.
    /// </summary>
    private float targetPercent = 0.1f;

    public float loadingBarMaxScale;
    public float loadingBarStartPos;
    private float maxScale;
    private float currentPercent;

    public static event System.Action loadingCompleted;

    // Use this for initialization
    void Start()
    {
        GameObject.DontDestroyOnLoad(gameObject);
        StartCoroutine(LoadGame());

        SetBarPercent(0f);
        if (playOnceOnLaunch)
        {
            playOnceOnLaunch.Play();
        }
    }

    void SetBarPercent(float pc)
    {
        // Only raises the target, so a lower reading from a new load step never moves the bar
        // back.
        targetPercent = Mathf.Max(targetPercent, pc);
    }

    void Update()
    {
        // At 60 frames per second the weight is 0.01, so each frame closes 99% of the gap. The
        // clamp keeps the result between the current value and the target.
        float clamped = Mathf.Clamp01(Time.deltaTime * 0.6f);
        currentPercent = currentPercent * clamped + targetPercent * (1f - clamped);

        float pc = Mathf.Clamp01(currentPercent);
        GeometryUtils.SetLocalScaleX(loadingBar.transform, pc * loadingBarMaxScale);
        // The x shifts by half the unfilled width: with loadingBarMaxScale 200 and pc 0.5, the bar
        // is 100 wide and sits 50 left of loadingBarStartPos.
        GeometryUtils.SetLocalX(loadingBar.transform, loadingBarStartPos - (1f - pc) * loadingBarMaxScale * 0.5f);
    }

    IEnumerator LoadGame()
    {
        // One step per scene plus one for the object cache; with three scenes each step is 0.25 of
        // the bar.
        int count = levelToLoadIndex.Length + 1;
        float perItem = 1f / count;
        float complete = 0f;
        yield return new WaitForEndOfFrame();
        foreach (int sceneIndex in levelToLoadIndex)
        {
            AsyncOperation load = Application.LoadLevelAsync(sceneIndex);
            while (!load.isDone)
            {
                SetBarPercent(complete + load.progress * perItem);
                yield return new WaitForEndOfFrame();
            }
            complete += perItem;
            SetBarPercent(complete);

            // After the cache's scene loads, the cache's own loading fills one more step.
            if (sceneIndex == sceneContainingObjectCache)
            {
                ObjectCache cache = GameObject.Find("Object Cache").GetComponent<ObjectCache>();
                if (cache != null)
                {
                    cache.BeginLoadingSequence();
                    while (cache.IsLoading())
                    {
                        SetBarPercent(complete + cache.GetPercentComplete() * perItem);
                        yield return new WaitForEndOfFrame();
                    }
                }

                // Kept across later scene loads, as this preloader is.
                GameObject.DontDestroyOnLoad(GameObject.Find("_SmoothMoves_Manager").gameObject);

                complete += perItem;
                SetBarPercent(complete);
            }
        }

        if (loadingCompleted != null)
        {
            loadingCompleted();
        }

        Destroy(this.gameObject);
    }
}
