using UnityEngine;
using SmartLocalization;

/// <summary>
/// One entry of the in-game store; IngameStoreManager sets SupplyModel, then calls Init.
/// </summary>
public class StoreItem : MonoBehaviour
{
    public SupplyModel SupplyModel;
    public UILabel NameLabel;

    public void Init()
    {
        NameLabel.text = LanguageManager.Instance.GetTextValue(SupplyModel.NameKey);
    }
}
