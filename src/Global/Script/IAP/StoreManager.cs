using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
public struct IAPProduct
{
    public string productID;
    public ProductType productType;
}
