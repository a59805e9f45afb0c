/*
 * Drives a music-box puzzle whose nine NumberElements form a 3×3 grid that must become a magic
 * square. A win is checked by comparing row, column and diagonal sums. Playing the tune and adding
 * musicInfoType to the inventory both need musicKeyInPlaceCode to be set, and the item is added
 * only once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MusicBoxElement : MonoBehaviour
{
    public string musicKeyInPlaceCode;
    public string musicSpecialStateCode;
    public ItemType musicInfoType;

    [Space(10)]
    public Animator boxAnimator;
    public Animator pinsAnimator;


    [Space(10)]
    public NumberElement[] numbers;
    [Space(10)]
    public UnityEvent onWinCondition;
    [Space(10)]
    public UnityEvent onMusicInfo;

    [Space(10)]
    public AudioClip audioClip;
    [Range(0, 1)]
    public float volume = 1f;

    void OnEnable()
    {
        // Playing each animation at normalized time 1 shows it at its last frame whenever the box
        // is enabled.
        boxAnimator.Play("MusicBox", 0, 1);
        pinsAnimator.Play("Pins", 0, 1);
    }

    public void CheckWinCondition()
    {
        // Indices are read row by row (0–2 top, 3–5 middle, 6–8 bottom). The top-row sum is the
        // target that each other row, each column and both diagonals must match. For example, 2 7
        // 6 / 9 5 1 / 4 3 8 gives 15 every time. At least nine numbers are needed.
        int currentSum = numbers[0].currentNumber + numbers[1].currentNumber + numbers[2].currentNumber;
        int nextSum = numbers[3].currentNumber + numbers[4].currentNumber + numbers[5].currentNumber;

        if (currentSum != nextSum)
        {
            return;
        }

        nextSum = numbers[6].currentNumber + numbers[7].currentNumber + numbers[8].currentNumber;

        if (currentSum != nextSum)
        {
            return;
        }
        
        // Columns are checked next.
        nextSum = numbers[0].currentNumber + numbers[3].currentNumber + numbers[6].currentNumber;
        if (currentSum != nextSum)
        {
            return;
        }

        nextSum = numbers[1].currentNumber + numbers[4].currentNumber + numbers[7].currentNumber;
        if (currentSum != nextSum)
        {
            return;
        }

        nextSum = numbers[2].currentNumber + numbers[5].currentNumber + numbers[8].currentNumber;
        if (currentSum != nextSum)
        {
            return;
        }

        // The two diagonals are checked last.
        nextSum = numbers[0].currentNumber + numbers[4].currentNumber + numbers[8].currentNumber;
        if (currentSum != nextSum)
        {
            return;
        }

        nextSum = numbers[2].currentNumber + numbers[4].currentNumber + numbers[6].currentNumber;
        if (currentSum != nextSum)
        {
            return;
        }

        // Nothing stops a repeat, so every passing check fires the event again.
        if (onWinCondition != null)
        {
            onWinCondition.Invoke();
        }
    }

    public void AddJournalInfo()
    {
        if (SceneStateManager.Instance.GetSpecialState(musicKeyInPlaceCode) == false)
        {
            return;
        }

        // Once musicSpecialStateCode is set, the item is not added again and onMusicInfo does not
        // fire.
        if (SceneStateManager.Instance.GetSpecialState(musicSpecialStateCode))
        {
            return;
        }

        SceneStateManager.Instance.SetSpecialState(musicSpecialStateCode);
        InventoryManager.Instance.AddItem(musicInfoType);

        if (onMusicInfo != null)
        {
            onMusicInfo.Invoke();
        }
    }

    public void PlayMusic()
    {
        if (SceneStateManager.Instance.GetSpecialState(musicKeyInPlaceCode) == false)
        {
            return;
        }

        SoundManager.Instance.PlayOnce(audioClip, volume);
    }

    public void ResetPuzzle()
    {
        for (int i = 0; i < numbers.Length; ++i)
        {
            // Init returns each number to its startingIdx value and texture offset.
            numbers[i].Init();
        }
    }
}
