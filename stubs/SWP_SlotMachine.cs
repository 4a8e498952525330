/*
 * Replacement for the slot-machine package (SWP_SlotMachine), on the same GameObject as TragaNoPj.
 * Each reel is a list of items with a name and a value that the scene sets. StartStopReels raises
 * OnReelStart, spins, stops each reel at a random item after a short time, raises OnReelsFinished,
 * and OnMiddleMatch when the three middle items match. NudgeReels moves one reel by one item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SWP_ReelItem
{
    public string Name;
    public int Value;
}

public class SWP_Reel
{
    public List<SWP_ReelItem> Items = new List<SWP_ReelItem>();
    /// <summary>The item in the middle row.</summary>
    public int Position;

    SWP_ReelItem At(int offset) { return Items[((Position + offset) % Items.Count + Items.Count) % Items.Count]; }
    public int GetTopReelItemValue() { return At(-1).Value; }
    public int GetMiddleReelItemValue() { return At(0).Value; }
    public int GetBottomReelItemValue() { return At(1).Value; }
    public string GetMiddleReelItemName() { return At(0).Name; }
}

public class SWP_SlotMachine : MonoBehaviour
{
    public List<SWP_Reel> AllReels = new List<SWP_Reel>();
    public float SpinTime = 1f;
    public bool Spinning;
    /// <summary>The names in the middle row when the reels last stopped or moved.</summary>
    public string MiddleRow;
    public event Action<GameObject> OnReelStart, OnReelsFinished, OnMiddleMatch;

    public void StartStopReels()
    {
        if (Spinning) return;
        Spinning = true;
        OnReelStart?.Invoke(gameObject);
        StartCoroutine(Spin());
    }

    IEnumerator Spin()
    {
        foreach (SWP_Reel reel in AllReels)
        {
            yield return new WaitForSeconds(SpinTime);
            reel.Position = UnityEngine.Random.Range(0, reel.Items.Count);
        }
        Spinning = false;
        OnReelsFinished?.Invoke(gameObject);
        CheckMiddle();
    }

    public void NudgeReels(bool up, int reel)
    {
        AllReels[reel].Position += up ? 1 : -1;
        CheckMiddle();
    }

    void CheckMiddle()
    {
        MiddleRow = string.Join(" ", AllReels.Select(r => r.GetMiddleReelItemName()));
        if (AllReels.All(r => r.GetMiddleReelItemValue() == AllReels[0].GetMiddleReelItemValue())) OnMiddleMatch?.Invoke(gameObject);
    }
}
