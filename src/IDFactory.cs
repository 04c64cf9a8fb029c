/*
 * IDFactory hands out increasing integer IDs, and IDHolder keeps a static registry of every holder
 * that has awakened so an ID can be mapped back to its GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public static class IDFactory
{
    public static int Count = 0;

    /// <summary>
    /// Increments before returning, so the first ID after a reset is 1.
    /// </summary>
    public static int GetUniqueID()
    {
        IDFactory.Count++;
        return IDFactory.Count;
    }
    public static void ResetIDs()
    {
        Count = 0;
    }
}
public class IDHolder : MonoBehaviour
{
    public int UniqueID;

    private static List<IDHolder> _allIDHolders = new List<IDHolder>();

    void Awake()
    {
        _allIDHolders.Add(this);
    }

    /// <summary>
    /// Linear search returning the first holder with a matching ID, or null when none matches.
    /// </summary>
    public static GameObject GetGameObjectWithID(int ID)
    {
        foreach (IDHolder IDH in IDHolder._allIDHolders)
        {
            if (IDH.UniqueID == ID)
            {
                return IDH.gameObject;
            }
        }
        return null;
    }
    public static void ClearIDHoldersList()
    {
        IDHolder._allIDHolders.Clear();
    }
}
