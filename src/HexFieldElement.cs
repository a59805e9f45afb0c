/*
 * Runs the hex puzzle. Init gathers every HexElement under hexesRoot, dims them all and makes the
 * starting cells clickable. Each valid click lights that cell, dims the other clickable cells and
 * opens its unlit neighbours, so play follows a chain of adjacent cells. Once every cell is lit,
 * the zoomer is released and onWinCondition fires.
 */
using UnityEngine;
using UnityEngine.Events;

public class HexFieldElement : MonoBehaviour
{
    public UIZoomer uiZoomer;

    public HexElement[] startingHexes;

    public GameObject hexesRoot;

    private HexElement[] hexes;

    [Space(10)]
    public UnityEvent onWinCondition;

    public void Init()
    {
        hexesRoot.SetActive(true);
        // Inactive children are included, and Init must run before any click because the handlers
        // read this array.
        hexes = hexesRoot.GetComponentsInChildren<HexElement>(true);

        for (int i = 0; i < hexes.Length; i++)
        {
            // All are dimmed, also cells that cannot be dimmed in play, so a reset clears them too.
            bool canBeIdle = hexes[i].canBeIdle;
            hexes[i].canBeIdle = true;
            hexes[i].SetIdleState();
            hexes[i].canBeIdle = canBeIdle;
        }

        for (int i = 0; i < startingHexes.Length; i++)
            startingHexes[i].SetClickState();
    }

    public void OnHexClick(int i, int j)
    {
        HexElement hex = FindHex(i, j);
        if (hex == null)
            return;

        // Cells that are lit or idle are ignored, as are coordinates that match no cell.
        if (hex.status != HexElement.Status.CLICK)
            return;

        hex.SetOnStatus();

        for (int k = 0; k < hexes.Length; k++)
        {
            // Cells with canBeIdle false stay clickable here.
            if (hexes[k].status == HexElement.Status.CLICK)
                hexes[k].SetIdleState();
        }

        for (int k = 0; k < hex.neighbours.Length; k++)
        {
            if (hex.neighbours[k] != null && hex.neighbours[k].status != HexElement.Status.ON)
                hex.neighbours[k].SetClickState();
        }

        CheckWinCondition();
    }

    public void CheckWinCondition()
    {
        if (!AllOn())
            return;

        uiZoomer.SetPuzzleInactive();
        
        if (onWinCondition != null)
            onWinCondition.Invoke();
    }

    /// <summary>
    /// This is a linear search; if coordinates repeat, the first cell in child order wins.
    /// </summary>
    private HexElement FindHex(int i, int j)
    {
        for(int k=0; k<hexes.Length;k++)
        {
            if (hexes[k].i == i && hexes[k].j == j)
                return hexes[k];
        }

        return null;
    }

    private bool AllOn()
    {
        for (int k = 0; k < hexes.Length; k++)
        {
            if (hexes[k].status != HexElement.Status.ON)
                return false;
        }

        return true;
    }

    public void Reset()
    {
        Init();
    }
}
