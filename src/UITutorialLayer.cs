using UnityEngine;

/// <summary>
/// Holds the tutorial overlay and finds tutorial objects by code. The overlay is shown once: when
/// it is enabled, the tutorial-passed state decides whether it is activated or destroyed.
/// </summary>
public class UITutorialLayer : MonoBehaviour
{
    private static UITutorialLayer instance;
    public static UITutorialLayer Instance
    {
        get { return instance;}
    }

    public GameObject tutrialObj;
    public TutorialObject[] tutorialObjects;

    private void Awake()
    {
        // Unlike the other singletons, the latest instance to wake replaces the previous one.
        instance = this;
    }

    private void OnEnable()
    {
        if(SceneStateManager.Instance.GetSpecialState("TUTORIAL_PASSED"))
        {
            Destroy(tutrialObj);      
        }
        else
        {
            // The tutorial is marked passed as soon as it is shown, so it does not show again even
            // if it is left unfinished.
            SceneStateManager.Instance.SetSpecialState("TUTORIAL_PASSED");
            tutrialObj.SetActive(true);
        }
    }
    public void DestroyTutorialObject()
    {
        CursorManager.Instance.SetDefaultCursor();
        Destroy(tutrialObj);
    }

    public GameObject FindTutorialObject(string code)
    {
        // Rescans the scene on every call, so objects created after startup are found too. The
        // first object whose code matches is returned, or null if none matches.
        tutorialObjects = FindObjectsOfType<TutorialObject>();
        for (int i = 0; i < tutorialObjects.Length; i++)
        {
            if (tutorialObjects[i].tutorialObjectCode == code)
            {
                return tutorialObjects[i].gameObject;
            }
        }
        return null;
    }

}
