/*
 * Implements one dial showing one of three values from numbers by scrolling its image's texture
 * horizontally. idx selects currentNumber, while texOffset moves in thirds and is tweened so the
 * strip slides. onNumberChange fires when a turn finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class NumberElement : MonoBehaviour
{
    public int[] numbers;
    public int currentNumber;
    public int startingIdx;

    [Space(10)]
    public Image numberImage;

    [Space(10)]
    public UnityEvent onNumberChange;

    private int idx = 0;
    private float texOffset = 0;
    
    void Start()
    {
        Init();
    }

    public void Init()
    {
        currentNumber = numbers[startingIdx];
        // Each Init gives the image its own material copy, so offset changes don't reach other
        // images sharing the material.
        numberImage.material = Instantiate(numberImage.material);

        idx = startingIdx;
        texOffset = 0;

        // Index 0 starts at offset 2/3, index 1 at 0, and index 2 at 1/3.
        if (idx == 0)
        {
            texOffset = 2f / 3f;
        }

        if (idx == 2)
        {
            texOffset = 1f / 3f;
        }

        numberImage.materialForRendering.mainTextureOffset = new Vector2(texOffset, 0);
    }

    public void TurnNumber(int i)
    {
        idx += i;

        // Wraps around with three entries assumed: idx 2 turned by +1 becomes 0, and idx 0 turned
        // by −1 becomes 2.
        if (idx < 0)
        {
            idx = 2;
        }
        if (idx > 2)
        {
            idx = 0;
        }

        currentNumber = numbers[idx];

        // texOffset is not wrapped with idx; three +1 turns from 0 take it to 1.0.
        texOffset += Mathf.Sign(i) * (1f / 3f);

        // The tween starts from the currently rendered offset, so a turn made mid-tween continues
        // from where the strip is.
        iTween.ValueTo(
            gameObject, 
            iTween.Hash(
                "from", numberImage.materialForRendering.mainTextureOffset.x,
                "to", texOffset, 
                "time", 0.5f,
                "easetype", iTween.EaseType.linear, 
                "onupdate", "UpdateValue",
                "oncomplete", "OnComplete"
                ));
    }

    void UpdateValue(float value)
    {
        numberImage.materialForRendering.mainTextureOffset = new Vector2(value, 0);
    }

    void OnComplete()
    {
        if (onNumberChange != null)
        {
            onNumberChange.Invoke();
        }
    }
}
