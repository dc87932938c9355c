/*
 * Drives a part picker that shows one category element at a time. The category buttons step
 * through the elements whose name matches a key in TruckMainMaster's categories, and the part
 * buttons cycle through that category's groups of part objects. Choosing a group activates its
 * parts in the scene and hands the matching upgrades and prices to PurchaseManager. Init must run
 * before the buttons are used, since it builds the elements list that every handler indexes by
 * categoryIndex.
 */
using System;
using UnityEngine;
using UpgradeClasses;
using System.Collections.Generic;

public class PartsCategoryGUI : MonoBehaviour
{
    private static PartsCategoryGUI instance;

    public UIButton partLeft;
    public UIButton partRight;
    public UIButton catLeft;
    public UIButton catRight;

    public int categoryIndex = 0;
    public List<PartsCategoryGuiElement> elements = new List<PartsCategoryGuiElement>();
    public List<PartsCategoryGuiElement> allElements = new List<PartsCategoryGuiElement>();
    public MenuCameraElement menuCameraElement;

    public static PartsCategoryGUI Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PartsCategoryGUI>();
            }
            return instance;
        }
    }
    
    void Awake()
    {
        instance = this;
        
        // GetComponentsInChildren without the include-inactive flag collects only the elements
        // active at this point; all of them are then hidden until Init.
        allElements.AddRange(GetComponentsInChildren<PartsCategoryGuiElement>());
        
        foreach (PartsCategoryGuiElement element in allElements)
        {
            element.gameObject.SetActive(false);
        }
        
        partLeft.onClick.Add(new EventDelegate(PartLeft));
        partRight.onClick.Add(new EventDelegate(PartRight));
        catLeft.onClick.Add(new EventDelegate(CatLeft));
        catRight.onClick.Add(new EventDelegate(CatRight));
    }


    public void Init()
    {
        foreach (PartsCategoryGuiElement element in allElements)
        {
            // Reactivated first so that the following GetComponentsInChildren call, which skips
            // inactive objects, finds every element again.
            element.gameObject.SetActive(true);
        }
        
        elements.Clear();
        // elements keeps hierarchy order, which is the order the category buttons step through.
        elements.AddRange(GetComponentsInChildren<PartsCategoryGuiElement>());
        
        for (int i = 0; i < elements.Count; i++)
        {
            if (TruckMainMaster.Instance.categories.ContainsKey(elements[i].name))
            {
                NGUITools.SetActive(elements[i].gameObject, true);
                elements[i].category = TruckMainMaster.Instance.categories[elements[i].name];
                elements[i].inUse = true;
            } else
            {
                elements[i].inUse = false;
            }
            // Every element ends up hidden, whether in use or not; CategoryChanged then shows only
            // the selected one.
            NGUITools.SetActive(elements[i].gameObject, false);
        }

        // Direction 0 keeps the current index if that element is in use, otherwise moves forward
        // to the next element in use, and leaves the camera unchanged.
        CategoryChanged(0);
    }


    void CatLeft()
    {
        CategoryChanged(-1);
    }
    
    
    void CatRight()
    {
        CategoryChanged(1);
    }
    
    
    public void PartLeft()
    {
        // Decrements with wrap-around: with three groups, index 0 becomes 2.
        elements[categoryIndex].index--;

        if (elements[categoryIndex].index < 0)
        {
            elements[categoryIndex].index = elements[categoryIndex].category.groups.Count - 1;
        }

        TurnPartsOn(elements[categoryIndex].index);
        
        
        List<PurchaseManager.Upgrade> upgradesForCart = new List<PurchaseManager.Upgrade>();
        // Each non-null part adds one upgrade, numbered by the first run of digits in its name and
        // priced with that number; e.g. a name ending in 12 gives 12. A name with no digits makes
        // int.Parse throw.
        foreach (GameObject part in elements[categoryIndex].category.groups[elements[categoryIndex].index].parts)
        {
            
            if (part != null)
            {
                int partNumber = int.Parse(System.Text.RegularExpressions.Regex.Match(part.name, @"\d+").Value);
                upgradesForCart.Add(new PurchaseManager.Upgrade(elements[categoryIndex].type, partNumber, TruckMainMaster.Instance.upgradePrices.GetBodyPartPrice(partNumber.ToString())));
            }

        }

        // A group with no parts still selects something: a placeholder upgrade with number -1 and
        // price 0.
        if (upgradesForCart.Count < 1)
        {
            upgradesForCart.Add(new PurchaseManager.Upgrade(elements[categoryIndex].type, -1, 0)); 
        }
        
        PurchaseManager.SelectUpgrades(upgradesForCart);
    }


    public void PartRight()
    {
        // Increments with wrap-around to group 0 after the last one; the rest matches PartLeft.
        elements[categoryIndex].index++;

        if (elements[categoryIndex].index > elements[categoryIndex].category.groups.Count - 1)
        {
            elements[categoryIndex].index = 0;
        }

        TurnPartsOn(elements[categoryIndex].index);
        List<PurchaseManager.Upgrade> upgradesForCart = new List<PurchaseManager.Upgrade>();
        foreach (GameObject part in elements[categoryIndex].category.groups[elements[categoryIndex].index].parts)
        {            
            if (part != null)
            {
                int partNumber = int.Parse(System.Text.RegularExpressions.Regex.Match(part.name, @"\d+").Value);
                upgradesForCart.Add(new PurchaseManager.Upgrade(elements[categoryIndex].type, partNumber, TruckMainMaster.Instance.upgradePrices.GetBodyPartPrice(partNumber.ToString())));
            }
        }
        
        if (upgradesForCart.Count < 1)
        {
            upgradesForCart.Add(new PurchaseManager.Upgrade(elements[categoryIndex].type, -1, 0)); 
        }
        PurchaseManager.SelectUpgrades(upgradesForCart);
    }


    public void TurnPartsOn(int index)
    {
        // Hides every other group before showing the chosen one, so a part object listed in both
        // stays active.
        for (int i = 0; i < elements[categoryIndex].category.groups.Count; i++)
        {
            if (i != index)
            {
                foreach (GameObject part in elements[categoryIndex].category.groups[i].parts)
                {
                    if (part != null) part.SetActive(false);
                }
            }
        }

        for (int i = 0; i < elements[categoryIndex].category.groups.Count; i++)
        {
            if (i == index)
            {
                foreach (GameObject part in elements[categoryIndex].category.groups[i].parts)
                {
                    if (part != null) part.SetActive(true);
                }
            }
        }
    }


    public void CategoryChanged(int direction)
    {
        // The outgoing element is hidden before the index moves.
        NGUITools.SetActive(elements[categoryIndex].gameObject, false);

        int step = direction;
        // For direction 0, the first pass adds 0 and then step becomes 1, so the search starts at
        // the current index and moves forward. Past either end, the index wraps to the other end.
        // The loop stops on an element in use, or after one step if no element is in use.
        do
        {
            if (categoryIndex + step > elements.Count - 1)
            {
                categoryIndex = 0;
            }
            else if (categoryIndex + step < 0)
            {
                categoryIndex = elements.Count - 1;
            }
            else
            {
                categoryIndex += step;
            }
            step = direction == 0 ? 1 : direction;
        } while (!elements[categoryIndex].inUse && elements.Exists(e => e.inUse));

        // Only a user step moves the menu camera; the camera name is recorded either way.
        if (direction != 0)
        {
            MenuCameras.Instance.ChangeCamera(elements[categoryIndex].menuCameraName);
        }
            
        menuCameraElement.cameraName = elements[categoryIndex].menuCameraName;
        NGUITools.SetActive(elements[categoryIndex].gameObject, true);
    }
}
