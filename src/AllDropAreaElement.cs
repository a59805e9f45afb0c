/*
 * Hides this object once every object in refs is inactive; any single active entry keeps it shown,
 * and an empty refs hides it.
 */
using UnityEngine;

public class AllDropAreaElement : MonoBehaviour 
{
    public GameObject[] refs;

    public void CheckHide()
    {
        for (int i = 0; i < refs.Length; ++i)
        {
            if (refs[i].activeSelf == true)
            {
                return;
            }
        }

        gameObject.SetActive(false);
    }
}
