/*
 * Loading screen that starts loading the scene at sceneIndex as soon as it starts, with activation
 * held back. After AllowContinue, the first key press shows texts and lets the loaded scene
 * activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuController : MonoBehaviour
{
    [SerializeField] private int sceneIndex = 1;
    [SerializeField] private GameObject texts = null;
    bool canContinue = false;

    AsyncOperation async;

    // Start is called before the first frame update
    void Start()
    {
        // The coroutine runs to its first yield at once, so async is set before any Update reads
        // it.
        StartCoroutine(LoadSceneAsyncProcess()); 
    }

    public void AllowContinue()
    {
        canContinue = true;
    }

    private void Update()
    {
        if (canContinue && Input.anyKey)
        {
            // Reset so only one key press acts.
            canContinue = false;
            Debug.Log("hello ");
            texts.SetActive(true);
            async.allowSceneActivation = true;
        }
        
    }

    //协程异步加载器
    IEnumerator LoadSceneAsyncProcess()
    {
        async = SceneManager.LoadSceneAsync(sceneIndex);
        //加载场景异步操作
        //阻止当加载完成自动切换
        async.allowSceneActivation = false;

        //如果相应数值是0到0.9之间的数值就证明当前的场景并没有记载完成
        while (!async.isDone)
        {
            Debug.Log(string.Format("[scene]:{0} [load progress]: {1}", sceneIndex, async.progress));

            yield return null;
        }
    }


}
