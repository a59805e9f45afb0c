/*
 * When enabled with its special state already set, jumps the MaskFill animation to its last frame
 * so the finished drawing shows at once.
 */
using UnityEngine;

public class DrawingElement : MonoBehaviour
{
    public string specialStateCode;

    Animator animator;



    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        if (gameObject.activeSelf && SceneStateManager.Instance.GetSpecialState(specialStateCode))
        {
            animator.Play("MaskFill", 0, 1f);
        }
    }

}
