/*
 * set_skin shows the promo only for an owned skin with a non-empty android link, filling the image
 * and the fourth get_string ID; otherwise it only clears EL.status. press_this passes the link to
 * GameState.ANAL.press_skin_promo and then opens it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NUI_skin_promo : MonoBehaviour {

   public Image IM;
   public get_string GS;
   public NUI_elements EL;
   public string link = string.Empty;

   public void set_skin(player._skin SKIN){
      link=string.Empty;
      link=SKIN.promo.android_link;
      if(link==string.Empty || SKIN.status==false)
      {
         EL.status=false;
      }
      else
      {
         EL.status=true;
         gameObject.active=true;
         IM.sprite=SKIN.promo.sprite;
         // GS.ID needs at least four entries.
         GS.ID[3]="$"+SKIN.promo.name;
         GS.GET();
      }
   }

   public void press_this(){
      GameState.ANAL.press_skin_promo (link);
      Application.OpenURL(link);
   }
}
