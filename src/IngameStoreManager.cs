/*
 * Builds the store screen when the scene starts by adding one item to the grid for each supply
 * model in the global data container, then laying out the grid once.
 */
using UnityEngine;
using System.Collections.Generic;

public class IngameStoreManager : MonoBehaviour
{
    public UIGrid StoreGrid;
    public GameObject StoreItemPrefab;
    private bool _isInit = false;
    private List<StoreItem> StoreItems;
    void Start()
    {
        StoreItems = new List<StoreItem>();
        if (!_isInit)
        {
            for (int i = 0; i < Singleton<GlobalController>.Instance.DataContainer.SupplyModels.Count; i++)
            {
                GameObject item = NGUITools.AddChild(StoreGrid.gameObject, StoreItemPrefab);
                StoreItem script = item.GetComponent<StoreItem>();
                script.SupplyModel = Singleton<GlobalController>.Instance.DataContainer.SupplyModels[i];
                // Init runs only after SupplyModel is set.
                script.Init();
            }
            // Runs after the loop so the grid positions all the new children in one pass.
            StoreGrid.Reposition();
            _isInit = true;
        }
    }
}
