/*
 * Shows one purchase panel variant in one state by turning child objects on or off by sibling
 * index. The public helpers call SetSell, which picks a child of panelbuy from the Buy value and a
 * grandchild from the BuyStyle value. The static Instance is assigned in Awake.
 */
using UnityEngine;

public class SellManager : MonoBehaviour
{
    public GameObject panelbuy;
    static SellManager instance;
    public static SellManager Instance { get { return instance; } }
    void Awake()
    {
        instance = this;
    }

    public void OpenRemoveADS()
    {
        SetSell(Buy.removeADS, BuyStyle.open);
        
    }
    public void CloseRemoveADS()
    {
        SetSell(Buy.removeADS, BuyStyle.close);
    }


    public void OpenUnlock()
    {
        SetSell(Buy.openCharacter, BuyStyle.open);
    }

    public void OpenUnlockADS()
    {
        SetSell(Buy.dople, BuyStyle.open);
    }
    


    public void SetSell(Buy buy, BuyStyle buyStyle)
    {
        // Any Buy value not listed below keeps index 0 and shows the first child.
        int Buyint = 0;
        int StyleInt = 0;
        //option 
        switch (buy)
        {
            case Buy.removeADS:
                Buyint = 0;
                break;
            case Buy.openCharacter:
                Buyint = 1;
                break;
            case Buy.dople:
                Buyint = 2;
                break;
            default:
                break;
        }
        switch (buyStyle)
        {
            case BuyStyle.open:
                StyleInt = 0;
                break;
            case BuyStyle.close:
                // Close hides only the panel and returns, so the children keep their last on/off
                // state.
                panelbuy.SetActive(false);
                return;
            case BuyStyle.success:
                StyleInt = 1;
                break;
            case BuyStyle.fail:
                StyleInt = 2;
                break;
            default:
                break;
        }

        panelbuy.SetActive(true);

        // Child order must match the indices above. For example, openCharacter with success shows
        // child 1 and only its grandchild 1.
        foreach (Transform buyPure in panelbuy.transform)
        {
            if (buyPure.GetSiblingIndex() == Buyint)
            {
                buyPure.gameObject.SetActive(true);
                foreach (Transform BuyStylePure in buyPure.transform)
                {
                    BuyStylePure.gameObject.SetActive(BuyStylePure.GetSiblingIndex() == StyleInt ? true : false);
                }
            }
            else
            {
                buyPure.gameObject.SetActive(false);
            }
        }
    }
}
