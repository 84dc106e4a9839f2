/*
 * Extends Button by counting in timer_delegate how long it has been held, resetting the count on
 * release, and sending clicks to Button's own handler first.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NUI_weapon_btn : Button, IPointerClickHandler
{
   public int lvl;

   private float timer_delegate = 0;

	void Start () 
   {
	}
	
	void Update () 
   {
      if (IsPressed ())
      {
         timer_delegate += Time.deltaTime;
         if (timer_delegate > 0.1f)
         {
         }
      }
      else
      {
         timer_delegate = 0;
      }
	}

   public void OnPointerClick(PointerEventData eventData)
   {
      base.OnPointerClick(eventData);
      if (transform.GetChild (0).gameObject.active)
      {
      }
  }
}
