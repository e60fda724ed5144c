/*
 * Counts copies of each value in a lazily created dictionary, keeping a key only while its count
 * is at least one. Insert adds a copy, RemoveOneOf takes one away and drops the key at zero, and
 * Delete drops every copy at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiSet<T> 
{
    private Dictionary<T, int> _multiSet;

    private Dictionary<T, int> MyMultiSet
    {
        get
        {
            if (_multiSet == null) _multiSet = new Dictionary<T, int>();
            return _multiSet;
        }
    }

    public void RemoveAllEntries() { MyMultiSet.Clear(); }
    /// <summary>
    /// Since zero counts are removed, an empty key set means no elements.
    /// </summary>
    public bool Empty() { return MyMultiSet.Keys.Count <= 0; }
    public bool Exists(T key) { return MyMultiSet.ContainsKey(key); }
    public void Insert(T key) 
    { 
        if (Exists(key))
        {
            MyMultiSet[key]++;
        }
        else
        {
            MyMultiSet.Add(key, 1);
        }
    }
    public void RemoveOneOf(T key)
    {
        if (Exists(key))
        {
            MyMultiSet[key]--;
            if (MyMultiSet[key] == 0) { MyMultiSet.Remove(key); }
        }
        else
        {
            // Removing an absent key only logs an error; the set stays unchanged.
            if (LogManager.AllowsLog()) Debug.LogError("Tried to remove non existing key: " + key + " from MultiSet.");
        }
    }
    public void Delete(T key)
    {
        if (Exists(key))
        {
            MyMultiSet.Remove(key);
        }
        else
        {
            if (LogManager.AllowsLog()) Debug.LogError("Tried to delete non existing key: " + key + " from MultiSet.");
        }
    }

    public int GetAmountOf(T key) 
    {
        int lReturnValue = 0;
        if (MyMultiSet.ContainsKey(key)){ lReturnValue = MyMultiSet[key]; }
        return lReturnValue;
    }
    /// <summary>
    /// Sums all counts; e.g. inserting a, a and b gives 3, while GetAmountOf(a) gives 2.
    /// </summary>
    public int GetTotalAmountOfElements() 
    {
        int lReturnValue = 0;
        foreach (T lKey in MyMultiSet.Keys)
        {
            lReturnValue += MyMultiSet[lKey];
        }
        return lReturnValue;
    }
}
