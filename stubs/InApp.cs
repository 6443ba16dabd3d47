// Stand-in for the in-app billing controller. Billing is not rebuilt: every purchase is refused,
// so nothing is granted.
using UnityEngine;

public class GSF_InAppController
{
    public static readonly GSF_InAppController Instance = new GSF_InAppController();

    public void BuyInAppProduct(int productIndex)
    {
        Debug.Log("Billing: product " + productIndex + " not purchased");
    }
}
