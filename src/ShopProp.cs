using UnityEngine;

public class ShopProp : MonoBehaviour
{
    public int Id;

    public void Init()
    {
    }

    public void TrialButtonOnClick()
    {
    }

    public void BuyButtonOnClick(bool isGuide = false)
    {
    }

    public void OnCountDown(string text)
    {
    }
}
