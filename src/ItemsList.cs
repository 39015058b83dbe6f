/*
 * ScriptableObject asset, made from the editor's Create menu, holding a list of prefabs.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PrefabList-", menuName = "PrefabList/Prefab List", order = 1)]
public class ItemsList : ScriptableObject
{
    public List<GameObject> prefabs;
}
