/*
 * Runs the truck upgrade shop. Choices from the customization screens go through SelectUpgrade or
 * SelectUpgrades into one static shopping cart, and Checkout turns that cart into permanent
 * unlocks. Ownership is kept in one UpgradeUnlocks table per truck, which Init loads from
 * SaveManager under the truck's name, or builds and writes on first use. CheckIfOwned reads that
 * table so owned choices are added free or not at all. LastUpgrade holds the pending unpaid choice
 * for each slot, so the next choice for that slot can take it out of the cart first. The cart
 * groups items by purchase type, recomputes five category subtotals for the ShoppingCartGUI
 * labels, and animates the money added or removed once per batch.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Every member is static or a nested type, so all shop state is shared through the class rather
/// than held by the component instance.
/// </summary>
public class PurchaseManager : MonoBehaviour {

    /// <summary>
    /// Ownership flags for the current truck, null until Init runs. Only the suspension overload of
    /// CheckIfOwned calls Init on demand, so the other lookups and both Unlock overloads need Init
    /// to have run first.
    /// </summary>
    public static UpgradeUnlocks upgradeUnlocks;

    /// <summary>
    /// The one cart used by every selection, removal and checkout path. It is created with the
    /// class and never replaced here.
    /// </summary>
    public static ShoppingCart shoppingCart = new ShoppingCart();

    /// <summary>
    /// Paint ids currently in the cart. AddItemToCart adds them; item removal, paint category
    /// removal and Checkout take them out. CheckIfOwned treats any id listed here as owned.
    /// </summary>
    public static List<int> paintUnlocks = new List<int>();

    /// <summary>
    /// Pending unpaid selections per slot. The Select methods read it to take the previous choice
    /// out of the cart before adding a new one.
    /// </summary>
    public static LastUpgrade lastUpgrade = new LastUpgrade();

    /// <summary>
    /// Handles a multi-item parts selection whose items share the type of upgrades[0]. The upgrades
    /// recorded for that type last time are removed from the cart first, so choosing again replaces
    /// items instead of stacking them. The list must not be empty, because upgrades[0] is read
    /// before any check.
    /// </summary>
    public static void SelectUpgrades(List<Upgrade> upgrades) {

        // Only parts types have a recorded list, so any other type skips this removal step.
        switch (upgrades[0].type) {
            case CartPurchaseType.PartsBed:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsBed);
                break;
            case CartPurchaseType.PartsBody:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsBody);
                break;
            case CartPurchaseType.PartsFrontBumper:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsFrontBumper);
                break;
            case CartPurchaseType.PartsFrontFender:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsFrontFender);
                break;
            case CartPurchaseType.PartsHood:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsHood);
                break;
            case CartPurchaseType.PartsMirror:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsMirror);
                break;
            case CartPurchaseType.PartsRearFender:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsRearFender);
                break;
            case CartPurchaseType.PartsRearBumper:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsRearBumper);
                break;
            case CartPurchaseType.PartsSlider:
                PurchaseManager.RemovePartsListFromCart(PurchaseManager.lastUpgrade.partsSlider);
                break;
            default:
                break;
        }

        // An id of -1 in the first entry ends the selection after the old parts are removed,
        // leaving nothing in the cart for that parts type.
        if (upgrades[0].id == -1) {
            return;
        }

        // lastItem is true only for the final entry, so the cart sums the batch and animates and
        // relabels once. Example: costs 100, 200 (owned) and 300 add 100, 0 and 300, and the last
        // call animates 400.
        for (int i = 0; i < upgrades.Count; i++) {

            // Owned items go into the cart at cost 0 and are not recorded in lastUpgrade, so a
            // later RemovePartsListFromCart for this type does not take them out.
            if (PurchaseManager.CheckIfOwned(upgrades[i].type, upgrades[i].id)) {
                if (i == upgrades.Count - 1) {
                    PurchaseManager.shoppingCart.AddItemToCart(upgrades[i].type, upgrades[i].id, 0, -1, true);
                } else {
                    PurchaseManager.shoppingCart.AddItemToCart(upgrades[i].type, upgrades[i].id, 0, -1, false);
                }

            } else {

                // Unowned items are recorded in the list for their type, so the next selection of
                // that type can remove them and the cost they added.
                switch (upgrades[i].type) {
                    case CartPurchaseType.PartsBed:
                        PurchaseManager.lastUpgrade.partsBed.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsBody:
                        PurchaseManager.lastUpgrade.partsBody.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsFrontBumper:
                        PurchaseManager.lastUpgrade.partsFrontBumper.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsFrontFender:
                        PurchaseManager.lastUpgrade.partsFrontFender.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsHood:
                        PurchaseManager.lastUpgrade.partsHood.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsMirror:
                        PurchaseManager.lastUpgrade.partsMirror.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsRearBumper:
                        PurchaseManager.lastUpgrade.partsRearBumper.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsRearFender:
                        PurchaseManager.lastUpgrade.partsRearFender.Add(upgrades[i]);
                        break;
                    case CartPurchaseType.PartsSlider:
                        PurchaseManager.lastUpgrade.partsSlider.Add(upgrades[i]);
                        break;
                    default:
                        break;
                }

                // The full cost goes into the cart here. Only the final entry closes the batch and
                // triggers the animation and label update.
                if (i == upgrades.Count - 1) {
                    PurchaseManager.shoppingCart.AddItemToCart(upgrades[i].type, upgrades[i].id, upgrades[i].cost, -1, true);
                }else{
                    PurchaseManager.shoppingCart.AddItemToCart(upgrades[i].type, upgrades[i].id, upgrades[i].cost, -1, false);
                }
            }
        }

        // totalCost is the sum SetMoneyLabels computed during the final AddItemToCart call above,
        // which always has lastItem true.
        ShoppingCartGUI.Instance.WaitBeforeHiding(PurchaseManager.shoppingCart.totalCost);
        ShoppingCartGUI.Instance.TurnOffCategoryIcons();
    }

    /// <summary>
    /// Takes every recorded part in the list back out of the cart and empties the list. Costs are
    /// summed and animated once under Parts, and only the final removal recomputes the labels.
    /// Example: recorded items of 150 and 250 give one removal animation of 400. An empty list
    /// removes nothing and animates nothing.
    /// </summary>
    public static void RemovePartsListFromCart(List<Upgrade> upgrades) {

        int cost = 0;
        for(int i = 0; i < upgrades.Count; i++) {

            if(i == upgrades.Count - 1) {
                // Only the last removal passes isLastItem true, so the subtotals shown are rebuilt
                // once after the whole list is gone.
                cost += PurchaseManager.shoppingCart.RemoveItemFromCart(upgrades[i].type, upgrades[i].id, true, true);
            } else {
                cost += PurchaseManager.shoppingCart.RemoveItemFromCart(upgrades[i].type, upgrades[i].id, true, false);
            }
        }
        
        // A total of 0, from zero-cost items or items no longer in the cart, skips the animation.
        if (cost != 0){
            ShoppingCartGUI.Instance.AnimateRemoveMoney(PurchaseCategory.Parts, cost);
        }
        // Callers pass the lastUpgrade list itself, so clearing it here also clears the record of
        // pending parts.
        upgrades.Clear();
    }

    /// <summary>
    /// Single-choice selection for the tire, rim and suspension type slots. Any pending unpaid
    /// choice for the slot is taken out of the cart first, which relabels and animates the refund.
    /// Example: picking unowned rim type 2 at 500 and then owned rim type 0 first adds 500, then
    /// removes that item and leaves the slot empty.
    /// </summary>
    public static void SelectUpgrade(CartPurchaseType type, int id, int cost) {

        // A null slot means nothing unpaid is in the cart for it. Otherwise its item is removed by
        // type and id through the overload that relabels and animates at once.
        switch (type) {
			case CartPurchaseType.RimHeight:
			if (PurchaseManager.lastUpgrade.rimHeight != null) {
				PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.rimHeight.id);
			} break;
			case CartPurchaseType.RimType:
			if (PurchaseManager.lastUpgrade.rimType != null) {
				PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.rimType.id);
			} break;
			case CartPurchaseType.SuspensionFrontType:
			if (PurchaseManager.lastUpgrade.suspensionFrontType != null) {
				PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.suspensionFrontType.id);
			} break;
			case CartPurchaseType.SuspensionRearType:
			if (PurchaseManager.lastUpgrade.suspensionRearType != null) {
				PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.suspensionRearType.id);
			} break;
			case CartPurchaseType.TireHeight:
			if (PurchaseManager.lastUpgrade.tireHeight != null) {
				PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.tireHeight.id);
			} break;
			case CartPurchaseType.TireType:
			if (PurchaseManager.lastUpgrade.tireType != null) {
				PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.tireType.id);
			} break;
			case CartPurchaseType.TireWidth:
			if (PurchaseManager.lastUpgrade.tireWidth != null) {
				PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.tireWidth.id);
			} break;
			default: break;
		}

        // The int overload of CheckIfOwned reads upgradeUnlocks directly, so Init must have run
        // before this point.
        if (PurchaseManager.CheckIfOwned(type, id)) {
            switch (type) {
                case CartPurchaseType.RimHeight:
                    // An owned choice clears the slot and adds nothing to the cart, so the next
                    // selection has nothing to remove.
                    PurchaseManager.lastUpgrade.rimHeight = null;
                    break;
                case CartPurchaseType.RimType:
                    PurchaseManager.lastUpgrade.rimType = null;
                    break;
                case CartPurchaseType.SuspensionFrontType:
                    PurchaseManager.lastUpgrade.suspensionFrontType = null;
                    break;
                case CartPurchaseType.SuspensionRearType:
                    PurchaseManager.lastUpgrade.suspensionRearType = null;
                    break;
                case CartPurchaseType.TireHeight:
                    PurchaseManager.lastUpgrade.tireHeight = null;
                    break;
                case CartPurchaseType.TireType:
                    PurchaseManager.lastUpgrade.tireType = null;
                    break;
                case CartPurchaseType.TireWidth:
                    PurchaseManager.lastUpgrade.tireWidth = null;
                    break;
                default:
                    break;
            }

        } else {

            // The recorded Upgrade takes its price from the loaded price table, not from the cost
            // argument that goes into the cart. Both suspension type slots use the IFS price.
            UpgradeClasses.UpgradePricesJson upgradePrices = TruckMainMaster.Instance.upgradePrices;
            switch (type) {
                case CartPurchaseType.RimHeight:
                    PurchaseManager.lastUpgrade.rimHeight = new Upgrade(type, id, upgradePrices.RimSize);
                    break;
                case CartPurchaseType.RimType:
                    PurchaseManager.lastUpgrade.rimType = new Upgrade(type, id, upgradePrices.RimStyle);
                    break;
                case CartPurchaseType.SuspensionFrontType:
                    PurchaseManager.lastUpgrade.suspensionFrontType = new Upgrade(type, id, upgradePrices.IFS);
                    break;
                case CartPurchaseType.SuspensionRearType:
                    PurchaseManager.lastUpgrade.suspensionRearType = new Upgrade(type, id, upgradePrices.IFS);
                    break;
                case CartPurchaseType.TireHeight:
                    PurchaseManager.lastUpgrade.tireHeight = new Upgrade(type, id, upgradePrices.TiresHeight);
                    break;
                case CartPurchaseType.TireType:
                    PurchaseManager.lastUpgrade.tireType = new Upgrade(type, id, upgradePrices.TireStyle);
                    break;
                case CartPurchaseType.TireWidth:
                    PurchaseManager.lastUpgrade.tireWidth = new Upgrade(type, id, upgradePrices.TireWidth);
                    break;
                default:
                    break;
            }

            // lastItem true makes this single item its own batch: the icon, animation and labels
            // update now.
            PurchaseManager.shoppingCart.AddItemToCart(type, id, cost, -1, true);
        }
    }

    /// <summary>
    /// Same flow as the overload above, for the suspension width and height slots, where ownership
    /// is per suspension and option. The recorded Upgrade keeps only the suspension id, so removing
    /// the previous choice matches any cart item of that type with that id, whatever its option.
    /// The cart item keeps optionId, which Checkout uses to send the unlock to the two-level table.
    /// </summary>
    public static void SelectUpgrade(CartPurchaseType type, int suspId, int cost, int optionId) {
        switch (type) {
            case CartPurchaseType.SuspensionFrontHeight:
                if (PurchaseManager.lastUpgrade.suspensionFrontHeight != null) {
                    PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.suspensionFrontHeight.id);
                }
                break;
            case CartPurchaseType.SuspensionRearWidth:
                if (PurchaseManager.lastUpgrade.suspensionRearWidth != null) {
                    PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.suspensionRearWidth.id);
                }
                break;
            case CartPurchaseType.SuspensionFrontWidth:
                if (PurchaseManager.lastUpgrade.suspensionFrontWidth != null) {
                    PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.suspensionFrontWidth.id);
                }
                break;
            case CartPurchaseType.SuspensionRearHeight:
                if (PurchaseManager.lastUpgrade.suspensionRearHeight != null) {
                    PurchaseManager.shoppingCart.RemoveItemFromCart(type, PurchaseManager.lastUpgrade.suspensionRearHeight.id);
                }
                break;
            default:
                break;
        }

        // This overload of CheckIfOwned loads upgradeUnlocks through Init if it is still null, so
        // this path works before any other shop call.
        if (PurchaseManager.CheckIfOwned(type, suspId, optionId)) {
            switch (type) {
                case CartPurchaseType.SuspensionFrontHeight:
                    PurchaseManager.lastUpgrade.suspensionFrontHeight = null;
                    break;
                case CartPurchaseType.SuspensionRearWidth:
                    PurchaseManager.lastUpgrade.suspensionRearWidth = null;
                    break;
                case CartPurchaseType.SuspensionFrontWidth:
                    PurchaseManager.lastUpgrade.suspensionFrontWidth = null;
                    break;
                case CartPurchaseType.SuspensionRearHeight:
                    PurchaseManager.lastUpgrade.suspensionRearHeight = null;
                    break;
                default:
                    break;
            }

        } else {
            // Width prices are shared by front and rear, and so are height prices.
            UpgradeClasses.UpgradePricesJson upgradePrices = TruckMainMaster.Instance.upgradePrices;
            switch (type) {
                case CartPurchaseType.SuspensionFrontHeight:
                    PurchaseManager.lastUpgrade.suspensionFrontHeight = new Upgrade(type, suspId, upgradePrices.SuspensionHeight);
                    break;
                case CartPurchaseType.SuspensionRearWidth:
                    PurchaseManager.lastUpgrade.suspensionRearWidth = new Upgrade(type, suspId, upgradePrices.SuspensionWidth);
                    break;
                case CartPurchaseType.SuspensionFrontWidth:
                    PurchaseManager.lastUpgrade.suspensionFrontWidth = new Upgrade(type, suspId, upgradePrices.SuspensionWidth);
                    break;
                case CartPurchaseType.SuspensionRearHeight:
                    PurchaseManager.lastUpgrade.suspensionRearHeight = new Upgrade(type, suspId, upgradePrices.SuspensionHeight);
                    break;
                default:
                    break;
            }

            // optionId is passed through so the cart item is later unlocked in the per-suspension
            // option table.
            PurchaseManager.shoppingCart.AddItemToCart(type, suspId, cost, optionId, true);
        }
    }

    public static void SelectUpgrade(CartPurchaseType type, string id){

        if (PurchaseManager.CheckIfOwned(type, id)) {
        }
    }

    public static void Unlock(CartPurchaseType type, string id){

    }

    /// <summary>
    /// Marks one id as owned in the table for its type. The Dictionary indexer adds the key if it
    /// is absent. Paint sets nothing in this table.
    /// </summary>
    public static void Unlock(CartPurchaseType type, int id) {
        switch (type) {
            case CartPurchaseType.Brakes:
                PurchaseManager.upgradeUnlocks.brakes[id] = true;
                break;
            case CartPurchaseType.Paint:
                break;
            case CartPurchaseType.PartsBody:
            case CartPurchaseType.PartsFrontBumper:
            case CartPurchaseType.PartsRearBumper:
            case CartPurchaseType.PartsMirror:
            case CartPurchaseType.PartsFrontFender:
            case CartPurchaseType.PartsRearFender:
            case CartPurchaseType.PartsSlider:
            case CartPurchaseType.PartsBed:
            case CartPurchaseType.PartsHood:
                // Every parts type writes into one shared parts table, keyed by the part number
                // taken from the body part names.
                PurchaseManager.upgradeUnlocks.parts[id] = true;
                break;
            case CartPurchaseType.Power:
                PurchaseManager.upgradeUnlocks.power[id] = true;
                break;
            case CartPurchaseType.RimHeight:
                PurchaseManager.upgradeUnlocks.rimHeight[id] = true;
                break;
            case CartPurchaseType.RimType:
                PurchaseManager.upgradeUnlocks.rimType[id] = true;
                break;
            case CartPurchaseType.SuspensionFrontType:
                PurchaseManager.upgradeUnlocks.suspensionFrontType[id] = true;
                break;
            case CartPurchaseType.SuspensionRearType:
                PurchaseManager.upgradeUnlocks.suspensionRearType[id] = true;
                break;
            case CartPurchaseType.TireHeight:
                PurchaseManager.upgradeUnlocks.tireHeight[id] = true;
                break;
            case CartPurchaseType.TireType:
                PurchaseManager.upgradeUnlocks.tireType[id] = true;
                break;
            case CartPurchaseType.TireWidth:
                PurchaseManager.upgradeUnlocks.tireWidth[id] = true;
                break;
            case CartPurchaseType.Traction:
                PurchaseManager.upgradeUnlocks.traction[id] = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Writes the option flag for one suspension. suspId indexes the array, so a value outside its
    /// length throws IndexOutOfRangeException, while an unknown optionId is simply added.
    /// </summary>
    public static void Unlock(CartPurchaseType type, int suspId, int optionId) {
        switch (type) {
            case CartPurchaseType.SuspensionFrontHeight:
                PurchaseManager.upgradeUnlocks.suspensionFrontHeight[suspId][optionId] = true;
                break;
            case CartPurchaseType.SuspensionRearWidth:
                PurchaseManager.upgradeUnlocks.suspensionRearWidth[suspId][optionId] = true;
                break;
            case CartPurchaseType.SuspensionFrontWidth:
                PurchaseManager.upgradeUnlocks.suspensionFrontWidth[suspId][optionId] = true;
                break;
            case CartPurchaseType.SuspensionRearHeight:
                PurchaseManager.upgradeUnlocks.suspensionRearHeight[suspId][optionId] = true;
                break;
            default:
                break;
        }
    }

    public static bool CheckIfOwned(CartPurchaseType type, string id) {
        bool hasItem = false;


        return hasItem;
    }

    /// <summary>
    /// Reads with the Dictionary indexer, so an id absent from the table throws
    /// KeyNotFoundException instead of returning false. Types not listed, such as suspension width
    /// and height, fall through to false.
    /// </summary>
    public static bool CheckIfOwned(CartPurchaseType type, int id) {
        bool hasItem = false;
        switch (type) {
            case CartPurchaseType.Brakes:
                hasItem = PurchaseManager.upgradeUnlocks.brakes[id];
                break;
            case CartPurchaseType.Paint:
                // Paint counts as owned while its id sits in the cart, since AddItemToCart puts it
                // in paintUnlocks.
                if (paintUnlocks.Contains(id)){
                    hasItem = true;
                }
                break;
            case CartPurchaseType.PartsBody:
            case CartPurchaseType.PartsFrontBumper:
            case CartPurchaseType.PartsRearBumper:
            case CartPurchaseType.PartsMirror:
            case CartPurchaseType.PartsFrontFender:
            case CartPurchaseType.PartsRearFender:
            case CartPurchaseType.PartsSlider:
            case CartPurchaseType.PartsBed:
            case CartPurchaseType.PartsHood:
                hasItem = PurchaseManager.upgradeUnlocks.parts[id];
                break;
            case CartPurchaseType.Power:
                hasItem = PurchaseManager.upgradeUnlocks.power[id];
                break;
            case CartPurchaseType.RimHeight:
                hasItem = PurchaseManager.upgradeUnlocks.rimHeight[id];
                break;
            case CartPurchaseType.RimType:
                hasItem = PurchaseManager.upgradeUnlocks.rimType[id];
                break;
            case CartPurchaseType.SuspensionFrontType:
                hasItem = PurchaseManager.upgradeUnlocks.suspensionFrontType[id];
                break;
            case CartPurchaseType.SuspensionRearType:
                hasItem = PurchaseManager.upgradeUnlocks.suspensionRearType[id];
                break;
            case CartPurchaseType.TireHeight:
                hasItem = PurchaseManager.upgradeUnlocks.tireHeight[id];
                break;
            case CartPurchaseType.TireType:
                hasItem = PurchaseManager.upgradeUnlocks.tireType[id];
                break;
            case CartPurchaseType.TireWidth:
                hasItem = PurchaseManager.upgradeUnlocks.tireWidth[id];
                break;
            case CartPurchaseType.Traction:
                hasItem = PurchaseManager.upgradeUnlocks.traction[id];
                break;
            default:
                break;
        }

        return hasItem;
    }

    /// <summary>
    /// Looks up the two-level suspension tables. A suspId outside the array throws
    /// IndexOutOfRangeException, and an unknown optionId throws KeyNotFoundException.
    /// </summary>
    public static bool CheckIfOwned(CartPurchaseType type, int suspId, int optionId) {
        if (PurchaseManager.upgradeUnlocks == null){
            Init();
        }

        bool hasItem = false;
        switch (type) {
            case CartPurchaseType.SuspensionFrontHeight:
                hasItem = PurchaseManager.upgradeUnlocks.suspensionFrontHeight[suspId][optionId];
                break;
            case CartPurchaseType.SuspensionRearWidth:
                hasItem = PurchaseManager.upgradeUnlocks.suspensionRearWidth[suspId][optionId];
                break;
            case CartPurchaseType.SuspensionFrontWidth:
                hasItem = PurchaseManager.upgradeUnlocks.suspensionFrontWidth[suspId][optionId];
                break;
            case CartPurchaseType.SuspensionRearHeight:
                hasItem = PurchaseManager.upgradeUnlocks.suspensionRearHeight[suspId][optionId];
                break;
            default:
                break;
        }
        
        return hasItem;
    }

    /// <summary>
    /// Loads the unlock table saved under the current truck's name, so each truck keeps its own
    /// ownership.
    /// </summary>
    public static void Init() {
        string savedString = SaveManager.LoadUpgradeUnlocks(TruckMainSlave.Instance.name);
        // An empty string means no save exists yet. Defaults are then built from the truck in the
        // scene and saved at once, so the next load takes the parse path.
        if (savedString.Equals(string.Empty)) {
            PurchaseManager.upgradeUnlocks = new UpgradeUnlocks();
            SaveManager.SaveUpgradeUnlocks(TruckMainSlave.Instance.name, PurchaseManager.upgradeUnlocks.GetSaveString());

        } else {
            // A saved string must be in the GetSaveString format. A malformed one throws while
            // parsing.
            PurchaseManager.upgradeUnlocks = new UpgradeUnlocks(savedString);

        }
    }

    /// <summary>
    /// Type, id and price of one recorded selection in lastUpgrade.
    /// </summary>
    public class Upgrade {
        public CartPurchaseType type;
        public int id;
        public int cost;

        public Upgrade(CartPurchaseType type, int id, int cost) {
            this.type = type;
            this.id = id;
            this.cost = cost;
        }
    }

    /// <summary>
    /// One field per single-choice slot, and one list per parts type because a parts selection can
    /// add several items. A null slot or an empty list means nothing unpaid is pending for it.
    /// </summary>
    public class LastUpgrade {
        public Upgrade suspensionFrontType;
        public Upgrade suspensionFrontWidth;
        public Upgrade suspensionFrontHeight;
        public Upgrade suspensionRearType;
        public Upgrade suspensionRearWidth;
        public Upgrade suspensionRearHeight;

        public Upgrade tireType;
        public Upgrade tireWidth;
        public Upgrade tireHeight;
        public Upgrade rimType;
        public Upgrade rimHeight;

        public List<Upgrade> partsBed = new List<Upgrade>();
        public List<Upgrade> partsBody = new List<Upgrade>();
        public List<Upgrade> partsFrontBumper = new List<Upgrade>();
        public List<Upgrade> partsFrontFender = new List<Upgrade>();
        public List<Upgrade> partsHood = new List<Upgrade>();
        public List<Upgrade> partsMirror = new List<Upgrade>();
        public List<Upgrade> partsRearBumper = new List<Upgrade>();
        public List<Upgrade> partsRearFender = new List<Upgrade>();
        public List<Upgrade> partsSlider = new List<Upgrade>();

    }

    public class TruckUnlocks {
        public Dictionary<string, bool> truck = new Dictionary<string, bool>();

    }

    /// <summary>
    /// Items are grouped into one category object per CartPurchaseType. SetMoneyLabels recomputes
    /// the five subtotals and totalCost from those items and writes them to the ShoppingCartGUI
    /// labels.
    /// </summary>
    public class ShoppingCart {

        public int powertrainCost;
        public int paintCost;
        public int suspensionCost;
        public int partsCost;
        public int tiresCost;
        public int totalCost;

        /// <summary>
        /// Running cost of the current batch of AddItemToCart calls. It is animated and reset to 0
        /// when a call with lastItem true has a non-zero total.
        /// </summary>
        private int costOfCurrentPurchases;

        public List<ShoppingCartCategory> shoppingCartCategories = new List<ShoppingCartCategory>();

        /// <summary>
        /// Maps each detailed purchase type to one of five GUI categories. Unlisted types fall back
        /// to Tires.
        /// </summary>
        private PurchaseCategory GetItemCategory(CartPurchaseType type) {

            PurchaseCategory tempCat = PurchaseCategory.Tires;
            switch (type) {
                case CartPurchaseType.PartsBody:
                case CartPurchaseType.PartsFrontBumper:
                case CartPurchaseType.PartsRearBumper:
                case CartPurchaseType.PartsMirror:
                case CartPurchaseType.PartsFrontFender:
                case CartPurchaseType.PartsRearFender:
                case CartPurchaseType.PartsSlider:
                case CartPurchaseType.PartsBed:
                case CartPurchaseType.PartsHood:
                    tempCat = PurchaseCategory.Parts;
                    break;
                case CartPurchaseType.Power:
                case CartPurchaseType.Traction:
                case CartPurchaseType.Brakes:
                    tempCat =  PurchaseCategory.Powertrain;
                    break;
                case CartPurchaseType.Paint:
                    tempCat = PurchaseCategory.Paint;
                    break;
                case CartPurchaseType.TireType:
                case CartPurchaseType.TireWidth:
                case CartPurchaseType.TireHeight:
                case CartPurchaseType.RimType:
                case CartPurchaseType.RimHeight:
                    tempCat = PurchaseCategory.Tires;
                    break;
                case CartPurchaseType.SuspensionFrontType:
                case CartPurchaseType.SuspensionFrontWidth:
                case CartPurchaseType.SuspensionFrontHeight:
                case CartPurchaseType.SuspensionRearType:
                case CartPurchaseType.SuspensionRearWidth:
                case CartPurchaseType.SuspensionRearHeight:
                    tempCat = PurchaseCategory.Suspension;
                    break;
                default: break;
            }
            return tempCat;
        }

        //add a modification to the cart
        public void AddItemToCart(CartPurchaseType type, int id, int cost, int optionId = -1, bool lastItem = true) {

            // Paint ids go into paintUnlocks, so CheckIfOwned reports them as owned while they are
            // in the cart.
            if (type == CartPurchaseType.Paint) {
                PurchaseManager.paintUnlocks.Add(id);
            }

            // The item is appended to every category whose type matches. A new category is created
            // only when none matches.
            if (shoppingCartCategories.Count > 0) {
                bool newPart = false;
                foreach (ShoppingCartCategory cat in shoppingCartCategories) {
                    if (type == cat.partType) {
                        cat.shoppingCartItems.Add(new ShoppingCartItem(type, id, cost, optionId));
                        newPart = true;
                    }
                }
                if (newPart == false) {
                    ShoppingCartCategory tempCat = new ShoppingCartCategory(type);
                    tempCat.shoppingCartItems.Add(new ShoppingCartItem(type, id, cost, optionId));
                    shoppingCartCategories.Add(tempCat);
                }
            } else {
                ShoppingCartCategory tempCat = new ShoppingCartCategory(type);
                tempCat.shoppingCartItems.Add(new ShoppingCartItem(type, id, cost, optionId));
                shoppingCartCategories.Add(tempCat);
            }

            // Costs build up across calls until a call with lastItem true closes the batch.
            costOfCurrentPurchases += cost;

            // Example: a batch of 100 and then 300, with lastItem false and then true, builds up
            // 400 and animates it under the last item's category. A batch totalling 0 skips the
            // icon and the animation.
            if (lastItem && costOfCurrentPurchases != 0) {
                ShoppingCartGUI.Instance.TurnOnCategoryIcon(GetItemCategory(type));
                ShoppingCartGUI.Instance.AnimateAddMoney(GetItemCategory(type), costOfCurrentPurchases);
                costOfCurrentPurchases = 0;
            }


            // Labels and totals update only at the end of a batch, so totalCost is stale between
            // the calls of a batch.
            if (lastItem) {
                SetMoneyLabels(lastItem);
            }
        }

        //update the labels of the shopping cart
        public void SetMoneyLabels(bool lastItem = false) {
            // Subtotals are rebuilt from scratch, so any running subtractions made during removal
            // are replaced by a fresh sum of the items.
            paintCost = partsCost = powertrainCost = suspensionCost = tiresCost = 0;

            foreach (ShoppingCartCategory cat in shoppingCartCategories) {

                foreach (ShoppingCartItem item in cat.shoppingCartItems) {

                    // Each item is counted under the GUI category of its own type, not the type of
                    // the category that holds it.
                    switch (GetItemCategory(item.type)) {
                        case PurchaseCategory.Paint:
                            paintCost += item.cost;
                            break;
                        case PurchaseCategory.Parts:
                            partsCost += item.cost;
                            break;
                        case PurchaseCategory.Powertrain:
                            powertrainCost += item.cost;
                            break;
                        case PurchaseCategory.Suspension:
                            suspensionCost += item.cost;
                            break;
                        case PurchaseCategory.Tires:
                            tiresCost += item.cost;
                            break;
                        default:
                            break;
                    }
                }
            }

            // The N format with precision 00 gives no decimals and culture group separators, for
            // example 12345 as 12,345 under an English culture.
            ShoppingCartGUI.Instance.powertrainCost.text = string.Format("{0:N00}", powertrainCost);
            ShoppingCartGUI.Instance.paintCost.text = string.Format("{0:N00}", paintCost);
            ShoppingCartGUI.Instance.partsCost.text = string.Format("{0:N00}", partsCost);
            ShoppingCartGUI.Instance.tiresCost.text = string.Format("{0:N00}", tiresCost);
            ShoppingCartGUI.Instance.suspensionCost.text = string.Format("{0:N00}", suspensionCost);

            // totalCost is what Checkout compares with the player's money and what SelectUpgrades
            // passes to the GUI.
            totalCost = powertrainCost + paintCost + partsCost + tiresCost + suspensionCost;

            // The total is shown as a deduction and turns red when it exceeds current money, the
            // same case in which Checkout declines.
            ShoppingCartGUI.Instance.totalCost.text = "- " + string.Format("{0:N00}", totalCost);
            if (totalCost > MoneyManager.CurrentMoney) {
                ShoppingCartGUI.Instance.totalCost.color = Color.red;
            } else {
                ShoppingCartGUI.Instance.totalCost.color = Color.white;
            }

            ShoppingCartGUI.Instance.currentMoney.text = string.Format("{0:N00}", MoneyManager.CurrentMoney);
        }

        //remove whole category from cart
        public void RemoveCategoryFromCart(CartPurchaseType type) {
            // The placeholder is never in the list, so when no category matches, the Remove below
            // does nothing. When several match, the last one found is removed.
            ShoppingCartCategory tempCat = new ShoppingCartCategory();
            foreach (ShoppingCartCategory cat in shoppingCartCategories) {
                if (type == cat.partType) {
                    tempCat = cat;
                }
            }

            shoppingCartCategories.Remove(tempCat);
        }

        /// <summary>
        /// Removes every purchase type that belongs to one GUI category. The amount animated is
        /// that category's subtotal from the last SetMoneyLabels, read before the recompute below,
        /// so it is the cost of the removed items. Unless the removal is part of a cancel or a
        /// purchase, the saved configuration for the category is reloaded through SaveManager.
        /// </summary>
        public void RemoveCategoryFromCart(PurchaseCategory cat, bool isCancelOrPurchase = false, FrontOrRear frontOrRear = FrontOrRear.Both) {
            int costOfDeletedPurchases = 0;
			switch (cat) {
				case PurchaseCategory.Paint:
			            RemoveCategoryFromCart(CartPurchaseType.Paint);
			            // paintCost still holds the value from before this removal, so it equals
			            // the cost of the paint being removed.
			            costOfDeletedPurchases = paintCost;
			            // Clearing paintUnlocks removes every in-cart paint id from the ownership
			            // check.
			            PurchaseManager.paintUnlocks.Clear();
			            if (isCancelOrPurchase == false) {
			                SaveManager.LoadColors();
			            }
					break;
				case PurchaseCategory.Parts:
			            RemoveCategoryFromCart(CartPurchaseType.PartsBed);
			            RemoveCategoryFromCart(CartPurchaseType.PartsBody);
			            RemoveCategoryFromCart(CartPurchaseType.PartsFrontBumper);
			            RemoveCategoryFromCart(CartPurchaseType.PartsFrontFender);
			            RemoveCategoryFromCart(CartPurchaseType.PartsHood);
			            RemoveCategoryFromCart(CartPurchaseType.PartsMirror);
			            RemoveCategoryFromCart(CartPurchaseType.PartsRearBumper);
			            RemoveCategoryFromCart(CartPurchaseType.PartsRearFender);
			            RemoveCategoryFromCart(CartPurchaseType.PartsSlider);
			            // All nine parts types are removed, so the whole parts subtotal is
			            // refunded.
			            costOfDeletedPurchases = partsCost;
			            if (isCancelOrPurchase == false) {
			                SaveManager.LoadParts();
			            }
					break;
				case PurchaseCategory.Powertrain:
			            RemoveCategoryFromCart(CartPurchaseType.Brakes);
			            RemoveCategoryFromCart(CartPurchaseType.Power);
			            RemoveCategoryFromCart(CartPurchaseType.Traction);
			            costOfDeletedPurchases = powertrainCost;
			            if (isCancelOrPurchase == false) {
			                SaveManager.LoadPowertrain();
			            }
					break;
				case PurchaseCategory.Suspension:
					// frontOrRear picks which of the six suspension types are removed. The amount
					// animated is still the whole suspension subtotal.
					switch(frontOrRear){
					case FrontOrRear.Front:
						RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontHeight);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontType);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontWidth);
						break;
					case FrontOrRear.Rear:
						RemoveCategoryFromCart(CartPurchaseType.SuspensionRearHeight);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionRearType);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionRearWidth);
						break;
					case FrontOrRear.Both:
						RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontHeight);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontType);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionFrontWidth);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionRearHeight);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionRearType);
						RemoveCategoryFromCart(CartPurchaseType.SuspensionRearWidth);
						break;
					}
			            costOfDeletedPurchases = suspensionCost;
			            if (isCancelOrPurchase == false) {
			                // Both the suspension choice and its tuning are reloaded.
			                SaveManager.LoadSuspensions();
			                SaveManager.LoadSuspensionsTuning();
			            }
					break;
				case PurchaseCategory.Tires:
			            RemoveCategoryFromCart(CartPurchaseType.RimHeight);
			            RemoveCategoryFromCart(CartPurchaseType.RimType);
			            RemoveCategoryFromCart(CartPurchaseType.TireHeight);
			            RemoveCategoryFromCart(CartPurchaseType.TireType);
			            RemoveCategoryFromCart(CartPurchaseType.TireWidth);
			            costOfDeletedPurchases = tiresCost;
			            if (isCancelOrPurchase == false) {
			                SaveManager.LoadWheels();
			            }
					break;
				default: break;
			}

            // Recomputing here brings the subtotals and labels in line with the reduced cart
            // before the refund animation plays.
            SetMoneyLabels(true);

            if (costOfDeletedPurchases != 0) {
                ShoppingCartGUI.Instance.AnimateRemoveMoney(cat, costOfDeletedPurchases);
            }
        }


        //remove item from cart
        public void RemoveItemFromCart(CartPurchaseType type, int id) {
            // Removes the item with this id from each category of this type, subtracts its cost
            // from the running subtotal and, for paint, drops the id from paintUnlocks. If several
            // items match, the last one is removed. If none matches, the placeholder is not in the
            // list and nothing changes.
            int cost = 0;
            PurchaseCategory tempCat = PurchaseCategory.Paint;
            ShoppingCartItem itemTemp = new ShoppingCartItem();
            foreach (ShoppingCartCategory cat in shoppingCartCategories) {
                if (type == cat.partType) {
                    foreach (ShoppingCartItem item in cat.shoppingCartItems) {
                        if (id == item.id) {
                            itemTemp = item;
                            cost = item.cost;
                            // The category comes from the type, which is the same for every match
                            // here, so tempCat is the same whichever item matched last.
                            tempCat = GetItemCategory(type);
                            switch (tempCat) {
                                case PurchaseCategory.Paint:
                                    paintCost -= item.cost;
                                    // List.Remove drops only the first occurrence, so an id added
                                    // twice stays listed once.
                                    PurchaseManager.paintUnlocks.Remove(id);
                                    break;
                                case PurchaseCategory.Parts:
                                    partsCost -= item.cost;
                                    break;
                                case PurchaseCategory.Powertrain:
                                    powertrainCost -= item.cost;
                                    break;
                                case PurchaseCategory.Suspension:
                                    suspensionCost -= item.cost;
                                    break;
                                case PurchaseCategory.Tires:
                                    tiresCost -= item.cost;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    // This runs once for every matching category, even when no item matched. A
                    // cost of 0 skips the animation.
                    cat.shoppingCartItems.Remove(itemTemp);
                    SetMoneyLabels(true);

                    if (cost != 0) {
                        ShoppingCartGUI.Instance.AnimateRemoveMoney(tempCat, cost);
                    }
                }
            }
        }

        //remove item from cart
        public int RemoveItemFromCart(CartPurchaseType type, int id, bool isParts, bool isLastItem) {
            // Same removal as above, but for batches: labels update only when isLastItem is true
            // and no animation plays. The removed cost is returned so the caller can sum it and
            // animate it once, as RemovePartsListFromCart does.
            int cost = 0;
            PurchaseCategory tempCat = PurchaseCategory.Paint;
            ShoppingCartItem itemTemp = new ShoppingCartItem();
            foreach (ShoppingCartCategory cat in shoppingCartCategories) {
                if (type == cat.partType) {
                    foreach (ShoppingCartItem item in cat.shoppingCartItems) {
                        if (id == item.id) {
                            itemTemp = item;
                            cost = item.cost;
                            tempCat = GetItemCategory(type);
                            switch (tempCat) {
                                case PurchaseCategory.Paint:
                                    paintCost -= item.cost;
                                    PurchaseManager.paintUnlocks.Remove(id);
                                    break;
                                case PurchaseCategory.Parts:
                                    partsCost -= item.cost;
                                    break;
                                case PurchaseCategory.Powertrain:
                                    powertrainCost -= item.cost;
                                    break;
                                case PurchaseCategory.Suspension:
                                    suspensionCost -= item.cost;
                                    break;
                                case PurchaseCategory.Tires:
                                    tiresCost -= item.cost;
                                    break;
                                default:
                                    break;
                            }
                        }
                    }
                    cat.shoppingCartItems.Remove(itemTemp);
                }
            }
            // Leaving the relabel to the last call of a batch means the subtotals shown stay stale
            // until then.
            if (isLastItem) {
                SetMoneyLabels(true);
            }
            return cost;
        }

        /// <summary>
        /// Removes the first item in each category of this type that matches both id and optionId.
        /// The break is required because removing from a list inside its foreach makes the next
        /// enumeration step throw InvalidOperationException. Subtotals, labels and paintUnlocks are
        /// left unchanged.
        /// </summary>
        public void RemoveItemFromCart(CartPurchaseType type, int id, int optionId){
            foreach(ShoppingCartCategory cat in shoppingCartCategories){
                if(type == cat.partType){
                    foreach(ShoppingCartItem item in cat.shoppingCartItems){
                        if(id == item.id && optionId == item.optionId){
                            cat.shoppingCartItems.Remove(item);
                            break;
                        }
                    }
                }
            }
        }

        //clear the shopping cart
        public void ClearCart() {
            // Each category is cleared through the GUI with true, then the grid is reset and the
            // checkout buttons hidden.
            ShoppingCartGUI.Instance.RemovePaintPurchases(true);
            ShoppingCartGUI.Instance.RemovePartsPurchases(true);
            ShoppingCartGUI.Instance.RemovePowertrainPurchases(true);
            ShoppingCartGUI.Instance.RemoveSuspensionPurchases(true);
            ShoppingCartGUI.Instance.RemoveTiresPurchases(true);
            ShoppingCartGUI.Instance.ResetGrid();
            ShoppingCartGUI.Instance.HideCheckoutButtons();

            // The truck is reloaded through TruckSelectionGUI after the cart has been cleared.
            TruckSelectionGUI.Instance.LoadTruck();
        }

        //make a purchase if enough money
        public void Checkout() {
            // Proceeds only with a non-empty cart and enough money for totalCost, the value from
            // the last SetMoneyLabels. Otherwise, an empty cart included, the in-app purchase
            // screen opens. Example: 1000 in money against a total of 1200 opens that screen.
            if (shoppingCartCategories.Count > 0 && MoneyManager.CurrentMoney >= totalCost) {
                foreach (ShoppingCartCategory cat in shoppingCartCategories) {
                    foreach (ShoppingCartItem item in cat.shoppingCartItems) {
                        // Money is spent item by item, and each item is unlocked as it goes.
                        MoneyManager.SpendMoney(item.cost);

                        // An optionId of -1 marks a single-key unlock. Any other value goes to the
                        // per-suspension option table.
                        if (item.optionId == -1) {
                            PurchaseManager.Unlock(item.type, item.id);
                        } else {
                            PurchaseManager.Unlock(item.type, item.id, item.optionId);
                        }
                    }
                }
				// The statistics record the batch total, not a sum of the individual SpendMoney
				// calls.
				StatisticsManager.AddToTruckMoneySpent(totalCost);

                // In-cart paint ids are dropped because paid paint no longer needs them. Then the
                // unlock table and every category's configuration are saved, the cart is cleared
                // and the labels are refreshed.
                PurchaseManager.paintUnlocks.Clear();
                SaveManager.SaveUpgradeUnlocks(TruckMainSlave.Instance.name, PurchaseManager.upgradeUnlocks.GetSaveString());
                SaveManager.SaveColors();
                SaveManager.SaveParts();
                SaveManager.SaveSuspensions();
                SaveManager.SaveWheels();
                SaveManager.SavePowertrain();
                ClearCart();
                SetMoneyLabels(true);
            } else {
                InAppPurchaseGUI.Instance.OpenIAPs(false);
            }
        }
    }

    /// <summary>
    /// One cart line. An optionId of -1 means no suspension option, and Checkout then uses the
    /// single-key unlock.
    /// </summary>
    public class ShoppingCartItem {
        public CartPurchaseType type;
        public int id;
        public int optionId;
        public int cost;

        /// <summary>
        /// Used as a placeholder that is never in any list, so removing it has no effect.
        /// </summary>
        public ShoppingCartItem() {

        }

        public ShoppingCartItem(CartPurchaseType type, int id, int cost, int optionId) {
            this.type = type;
            this.id = id;
            this.cost = cost;
            this.optionId = optionId;
        }
    }

    /// <summary>
    /// Holds the cart items of one CartPurchaseType. The parameterless constructor serves as a
    /// placeholder for RemoveCategoryFromCart.
    /// </summary>
    public class ShoppingCartCategory {

        public CartPurchaseType partType;
        public List<ShoppingCartItem> shoppingCartItems = new List<ShoppingCartItem>();

        public ShoppingCartCategory() {

        }

        public ShoppingCartCategory(CartPurchaseType type) {
            this.partType = type;
        }
    }

    /// <summary>
    /// Ownership flags for one truck. Most slots are flat tables keyed by id. Suspension width and
    /// height are arrays indexed by suspension, each holding a table of options. The array fields
    /// have no initializer, so either constructor must set them.
    /// </summary>
    public class UpgradeUnlocks {
        public Dictionary<int, bool> parts = new Dictionary<int, bool>();
        public Dictionary<int, bool> power = new Dictionary<int, bool>();
        public Dictionary<int, bool> traction = new Dictionary<int, bool>();
        public Dictionary<int, bool> brakes = new Dictionary<int, bool>();

        public Dictionary<int, bool>[] suspensionFrontWidth;
        public Dictionary<int, bool>[] suspensionFrontHeight;
        public Dictionary<int, bool> suspensionFrontType = new Dictionary<int, bool>();

        public Dictionary<int, bool>[] suspensionRearWidth;
        public Dictionary<int, bool>[] suspensionRearHeight;
        public Dictionary<int, bool> suspensionRearType = new Dictionary<int, bool>();

        public Dictionary<int, bool> tireType = new Dictionary<int, bool>();
        public Dictionary<int, bool> tireWidth = new Dictionary<int, bool>();
        public Dictionary<int, bool> tireHeight = new Dictionary<int, bool>();
        public Dictionary<int, bool> rimType = new Dictionary<int, bool>();
        public Dictionary<int, bool> rimHeight = new Dictionary<int, bool>();

        /// <summary>
        /// Builds the default table from the truck in the scene. Parts, power, traction and brakes
        /// start locked. Option 0 of each suspension, suspension type 0 and the default index of
        /// each wheel setting start unlocked.
        /// </summary>
        public UpgradeUnlocks() {
            foreach (Transform child in TruckMainSlave.Instance.bodyParts.transform) {
                // The key is the first run of digits in the child's name, for example Hood12 gives
                // 12. A name without digits makes int.Parse throw FormatException, and two
                // children with the same number make Add throw ArgumentException.
                parts.Add(int.Parse(Regex.Match(child.name, @"\d+").Value), false);
            }

            // Power, traction and brakes always get ids 0 to 29, whatever the truck in the scene.
            for (int i = 0; i < 30; i++) {
                power.Add(i, false);
                traction.Add(i, false);
                brakes.Add(i, false);
            }

            // front suspension widths
            suspensionFrontWidth = new Dictionary<int, bool>[TruckMainSlave.Instance.frontSuspensions.Count];
            // Index i of the array is suspension i of frontSuspensions. Its options are keyed by
            // each width's position in that suspension's list, and the first one starts owned.
            for (int i = 0; i < suspensionFrontWidth.Length; i++) {
                suspensionFrontWidth[i] = new Dictionary<int, bool>();
                for (int j = 0; j < TruckMainSlave.Instance.frontSuspensions[i].suspensionOptions.widths.Count; j++) {
                    if (j == 0) {
                        suspensionFrontWidth[i].Add(j, true);
                    } else {
                        suspensionFrontWidth[i].Add(j, false);
                    }
                }
            }

            // front suspension heights
            suspensionFrontHeight = new Dictionary<int, bool>[TruckMainSlave.Instance.frontSuspensions.Count];
            for (int i = 0; i < suspensionFrontHeight.Length; i++) {
                suspensionFrontHeight[i] = new Dictionary<int, bool>();
                for (int j = 0; j < TruckMainSlave.Instance.frontSuspensions[i].suspensionOptions.lifts.Count; j++) {
                    if (j == 0) {
                        suspensionFrontHeight[i].Add(j, true);
                    } else {
                        suspensionFrontHeight[i].Add(j, false);
                    }
                }
            }

            // rear suspension widths
            suspensionRearWidth = new Dictionary<int, bool>[TruckMainSlave.Instance.rearSuspensions.Count];
            for (int i = 0; i < suspensionRearWidth.Length; i++) {
                suspensionRearWidth[i] = new Dictionary<int, bool>();
                for (int j = 0; j < TruckMainSlave.Instance.rearSuspensions[i].suspensionOptions.widths.Count; j++) {
                    if (j == 0) {
                        suspensionRearWidth[i].Add(j, true);
                    } else {
                        suspensionRearWidth[i].Add(j, false);
                    }
                }
            }

            // rear suspension heights
            suspensionRearHeight = new Dictionary<int, bool>[TruckMainSlave.Instance.rearSuspensions.Count];
            for (int i = 0; i < suspensionRearHeight.Length; i++) {
                suspensionRearHeight[i] = new Dictionary<int, bool>();
                for (int j = 0; j < TruckMainSlave.Instance.rearSuspensions[i].suspensionOptions.lifts.Count; j++) {
                    if (j == 0) {
                        suspensionRearHeight[i].Add(j, true);
                    } else {
                        suspensionRearHeight[i].Add(j, false);
                    }
                }
            }

            // front suspension sytle
            for (int i = 0; i < TruckMainSlave.Instance.frontSuspensions.Count; i++) {
                // Suspension type 0 starts owned, matching option 0 of each width and height
                // table.
                if (i == 0) {
                    suspensionFrontType.Add(i, true);
                } else {
                    suspensionFrontType.Add(i, false);
                }
            }

            // rear suspension style
            for (int i = 0; i < TruckMainSlave.Instance.rearSuspensions.Count; i++) {
                if (i == 0) {
                    suspensionRearType.Add(i, true);
                } else {
                    suspensionRearType.Add(i, false);
                }
            }


            // wheel rim types
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.wheelTypes.Count; i++) {
                // Wheel slots unlock the configured default index, not 0. A default outside the
                // list's range leaves every entry locked.
                if (i == TruckMainSlave.Instance.wheelOptions.wheelTypesDefault) {
                    rimType.Add(i, true);
                } else {
                    rimType.Add(i, false);
                }
            }

            // wheel rim heights
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.rims.Count; i++) {
                if (i == TruckMainSlave.Instance.wheelOptions.rimsDefault) {
                    rimHeight.Add(i, true);
                } else {
                    rimHeight.Add(i, false);
                }
            }

            // wheel tire types
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.tireType.Count; i++) {
                if (i == TruckMainSlave.Instance.wheelOptions.tireTypesDefault) {
                    tireType.Add(i, true);
                } else {
                    tireType.Add(i, false);
                }
            }

            // wheel tire widths
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.widths.Count; i++) {
                if (i == TruckMainSlave.Instance.wheelOptions.widthDefault) {
                    tireWidth.Add(i, true);
                } else {
                    tireWidth.Add(i, false);
                }
            }

            // wheel tire heights
            for (int i = 0; i < TruckMainSlave.Instance.wheelOptions.heights.Count; i++) {
                if (i == TruckMainSlave.Instance.wheelOptions.heightsDefault) {
                    tireHeight.Add(i, true);
                } else {
                    tireHeight.Add(i, false);
                }
            }
        }

        /// <summary>
        /// Restores a table from GetSaveString output. The flat dictionaries from the field
        /// initializers are cleared and refilled, and the arrays are created by the parse.
        /// </summary>
        public UpgradeUnlocks(string savedString) {
            this.SetUpgradesFromString(savedString);
        }

        /// <summary>
        /// Writes fifteen sections in a fixed order, separated by commas. Inside a section, entries
        /// are written as key|value and joined by #. Array sections join the per-suspension tables
        /// with ^. Example: power {0: False, 1: True} becomes 0|False#1|True, and a two-suspension
        /// width array becomes 0|True#1|False^0|True.
        /// </summary>
        public string GetSaveString() {
            StringBuilder sb = new StringBuilder();

            sb.Append(this.CombineTypeIntoString(this.parts)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.power)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.traction)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.brakes)).Append(",");

            sb.Append(this.CombineTypeIntoString(this.suspensionFrontType)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.suspensionFrontWidth)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.suspensionFrontHeight)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.suspensionRearType)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.suspensionRearWidth)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.suspensionRearHeight)).Append(",");

            sb.Append(this.CombineTypeIntoString(this.tireType)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.tireWidth)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.tireHeight)).Append(",");

            sb.Append(this.CombineTypeIntoString(this.rimType)).Append(",");
            sb.Append(this.CombineTypeIntoString(this.rimHeight));

            return sb.ToString();
        }

        /// <summary>
        /// Section positions must match the order in GetSaveString. Fewer than fifteen sections
        /// throws IndexOutOfRangeException.
        /// </summary>
        public void SetUpgradesFromString(string upgradeStringFromSave) {
            string[] types = upgradeStringFromSave.Split(',');
            this.SetTypeFromString(ref this.parts, types[0]);
            this.SetTypeFromString(ref this.power, types[1]);
            this.SetTypeFromString(ref this.traction, types[2]);
            this.SetTypeFromString(ref this.brakes, types[3]);
            this.SetTypeFromString(ref this.suspensionFrontType, types[4]);
            this.SetTypeFromString(ref this.suspensionFrontWidth, types[5]);
            this.SetTypeFromString(ref this.suspensionFrontHeight, types[6]);
            this.SetTypeFromString(ref this.suspensionRearType, types[7]);
            this.SetTypeFromString(ref this.suspensionRearWidth, types[8]);
            this.SetTypeFromString(ref this.suspensionRearHeight, types[9]);
            this.SetTypeFromString(ref this.tireType, types[10]);
            this.SetTypeFromString(ref this.tireWidth, types[11]);
            this.SetTypeFromString(ref this.tireHeight, types[12]);
            this.SetTypeFromString(ref this.rimType, types[13]);
            this.SetTypeFromString(ref this.rimHeight, types[14]);

        }

        /// <summary>
        /// Same parsing as the int-keyed overload below, but the keys stay strings.
        /// </summary>
        void SetTypeFromString(ref Dictionary<string, bool> type, string typeString) {
            type.Clear();
            string[] items = typeString.Split('#');
            foreach (string s in items) {
                string[] sArray = s.Split('|');

                Debug.Log(sArray[0] + " , " + sArray[1]);
                type.Add(sArray[0], bool.Parse(sArray[1]));
            }
        }

        /// <summary>
        /// Clears the table and refills it from key|value entries split on #. bool.Parse accepts
        /// the True and False that bool.ToString writes. An empty section yields one entry with no
        /// bar, so reading sArray[1] throws IndexOutOfRangeException.
        /// </summary>
        void SetTypeFromString(ref Dictionary<int, bool> type, string typeString) {
            type.Clear();
            string[] items = typeString.Split('#');
            foreach (string s in items) {
                string[] sArray = s.Split('|');
                type.Add(int.Parse(sArray[0]), bool.Parse(sArray[1]));
            }
        }

        /// <summary>
        /// ref is needed because the array is replaced by a new one sized by the number of
        /// ^-separated groups in the save. After loading, the array length follows the saved data
        /// rather than the scene.
        /// </summary>
        void SetTypeFromString(ref Dictionary<int, bool>[] types, string typeString){
            string[] typesArray = typeString.Split('^');
            types = new Dictionary<int, bool>[typesArray.Length];
            for (int i = 0; i < typesArray.Length; i++) {

                string[] items = typesArray[i].Split('#');
                types[i] = new Dictionary<int, bool>();
                foreach (string s in items) {
                    string[] sArray = s.Split('|');
                    types[i].Add(int.Parse(sArray[0]), bool.Parse(sArray[1]));
                }
            }
        }

        /// <summary>
        /// Joins entries as key|value#, then drops the trailing #. At least one entry is required:
        /// with none, Remove is called at index -1 and throws ArgumentOutOfRangeException.
        /// </summary>
        string CombineTypeIntoString(Dictionary<string, bool> type) {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, bool> d in type) {
                sb.Append(d.Key).Append("|").Append(d.Value.ToString()).Append("#");
            }
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Same layout as above for int keys, with the same need for at least one entry.
        /// </summary>
        string CombineTypeIntoString(Dictionary<int, bool> type) {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<int, bool> d in type) {
                sb.Append(d.Key).Append("|").Append(d.Value.ToString()).Append("#");
            }
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }

        /// <summary>
        /// Each table is written like the flat form, with its trailing # replaced by ^, and the
        /// final ^ is dropped. An empty first table throws ArgumentOutOfRangeException, and a later
        /// empty one removes the preceding ^ instead.
        /// </summary>
        string CombineTypeIntoString(Dictionary<int, bool>[] types) {
            StringBuilder sb = new StringBuilder();
            foreach (Dictionary<int, bool> d in types) {
                foreach (KeyValuePair<int, bool> item in d) {
                    sb.Append(item.Key).Append("|").Append(item.Value.ToString()).Append("#");
                }
                sb.Remove(sb.Length - 1, 1);
                sb.Append("^");
            }
            sb.Remove(sb.Length - 1, 1);
            return sb.ToString();
        }
    }
}
