/*
 * Finds this row's index among its siblings, falling back to 0, and gives the shop the 1-based
 * index with a 0.5 s hold. Update then scrolls the list there instead of stepping, and tapping the
 * current row does nothing.
 */
using UnityEngine;

public class NUI_skin_select_this : MonoBehaviour 
{
   public void select_this()
   {
      int skin_select=0;
      for (int i = 0; i < transform.parent.childCount; i++)
      {
         if (transform.parent.GetChild (i).gameObject == gameObject)
         {
            skin_select = i;
            break;
         }
      }
      NUI_shop NS = GameState.MenuUi.shop.GetComponent<NUI_shop> ();
      if (NS.selected_skin != skin_select + 1)
      {
         NS.selected_skin = skin_select + 1;
         NS.select_hold = 0.5f;
      }
   }
}
