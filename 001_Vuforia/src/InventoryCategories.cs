/*
 * Button handlers for the inventory categories; each finds the object named "categories" and sets
 * the "click" bool on its Animator.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryCategories : MonoBehaviour
{
    /// <summary>
    /// All five handlers do the same thing, so the Animator cannot tell which category was chosen.
    /// </summary>
    public void click()
	{
        // GameObject.Find returns null if no active object has this name, and the next line then
        // throws.
        GameObject myEvent = GameObject.Find("categories");
        Animator animator = myEvent.GetComponent<Animator>();
        animator.SetBool("click", true);       
    }
	public void clickMushroom()
	{ 
        GameObject myEvent = GameObject.Find("categories");
        Animator animator = myEvent.GetComponent<Animator>();
        animator.SetBool("click", true);       
    }
     public void clickFood()
	{

        GameObject myEvent = GameObject.Find("categories");
        Animator animator = myEvent.GetComponent<Animator>();
        animator.SetBool("click", true);
    }
    public void clickTools()
	{

        GameObject myEvent = GameObject.Find("categories");
        Animator animator = myEvent.GetComponent<Animator>();
        animator.SetBool("click", true);
    }
      public void clickGraine()
	{
        GameObject myEvent = GameObject.Find("categories");
        Animator animator = myEvent.GetComponent<Animator>();
        animator.SetBool("click", true);
    }
}
