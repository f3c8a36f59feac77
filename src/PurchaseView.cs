using UnityEngine;

public class PurchaseView : View<PurchaseView>
{
}
