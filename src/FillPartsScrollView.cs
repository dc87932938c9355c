/*
 * Reads a truck's part layout from a file, rebuilds `categories` as lists of groups of scene
 * parts, and creates one labelled button per category under a child grid. `OnEnable` finds the
 * grid and selector children by name and then calls `Load`, so `uiGrid` is set before
 * `SetCategories` runs. `Load` resolves each listed part name by searching the current truck's
 * hierarchy through `PartsSearch`, then reads the match back from its static `TemporaryPart`
 * field. Each category button sends its click to `SelectCategory`, which compares the clicked
 * label's text with category names.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System.IO;
using UpgradeClasses;

public class FillPartsScrollView : MonoBehaviour
{
   private static FillPartsScrollView instance;
   public GameObject ListItem;

   public List<Category> categories = new List<Category>();

   public GameObject uiGrid;
   public GameObject categorySelector;

   /// <summary>
   /// Finds the scene's instance if `Awake` has not yet run; `Awake` then overwrites it with this
   /// component.
   /// </summary>
   public static FillPartsScrollView Instance
   {
      get
      {
         if (instance == null)
         {
            instance = FindObjectOfType<FillPartsScrollView>();
         }
         return instance;
      }
   }

   void Awake()
   {
      instance = this;
   }


	void OnEnable()
   {
      foreach (Transform t in transform)
      {
         if (t.name.Equals("UIGrid"))
         {
            uiGrid = t.gameObject;
         }
         if (t.name.Equals("CategorySelector"))
         {
            categorySelector = t.gameObject;
         }
      }

      Load();
   }

   public void Load()
   {
      string json;
      // The path is built from the data folder and the current truck's GameObject name, for
      // example Trucks/<truck name>/PartSetups/setup.txt; `FileMode.Open` throws if the file is
      // absent.
      string path = Application.dataPath + "/Trucks/" + TruckMainSlave.Instance.name + "/" + "PartSetups/" + "setup.txt";
      using (FileStream file = new FileStream(path, FileMode.Open))
      {
         BinaryReader reader = new BinaryReader(file);
         // `ReadString` expects a length-prefixed string, as `BinaryWriter.Write(string)`
         // produces, not plain JSON text.
         json = reader.ReadString();
         file.Close();
      }
      TruckJson truck = JsonMapper.ToObject<TruckJson>(json);
      categories.Clear();

      foreach (CategoriesJson c in truck.Categories)
      {
         Category newCategory = new Category(c.CategoryName);

         foreach (GroupsJson g in c.Groups)
         {
            Group newGroup = new Group("");

            foreach (string p in g.Parts)
            {
               // `NameContains` leaves its result in the static `TemporaryPart`, which the next
               // line reads, so these two calls must stay together.
               PartsSearch.NameContains(p, TruckMainSlave.Instance.transform);
               newGroup.parts.Add(PartsSearch.TemporaryPart.gameObject);
            }

            newCategory.groups.Add(newGroup);
         }

         categories.Add(newCategory);
      }

      SetCategories();
   }

   public void SetCategories()
   {
      // `Destroy` takes effect at the end of the frame, so old items are still children of the
      // grid while the new ones are added.
      foreach (Transform t in uiGrid.transform)
      {
         Destroy(t.gameObject);
      }
      foreach(Category c in categories)
      {
         GameObject newCategory = Instantiate(ListItem) as GameObject;
         newCategory.transform.parent = uiGrid.transform;
         newCategory.transform.localScale = Vector3.one;
         newCategory.GetComponent<UILabel>().text = c.name;
         newCategory.GetComponent<UIButton>().onClick.Add(new EventDelegate(SelectCategory));
      }
   }

   public void SelectCategory()
   {
      Debug.Log(UIButton.current.GetComponent<UILabel>().text);

      foreach (Category c in categories)
      {
         // `UIButton.current` is the button whose click invoked this delegate, so its label
         // identifies the category.
         if (c.name.Equals(UIButton.current.GetComponent<UILabel>().text))
         {
         }
      }
   }
}
