/*
 * Adds nothing to UIPopupList; the upgrade-part menus look popups up by this type.
 */
using UnityEngine;


public class UIPopupListAdvanced : UIPopupList
{

}
