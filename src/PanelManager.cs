/*
 * Waits until the tweened-out elements of a menu screen, and optionally of its current page, have
 * all finished, then has MenuManager switch state once. Awake counts child TweenPosition
 * components tagged "screen" in tween group 2, and SetNewPageManager counts the page's
 * "page"-tagged ones. DisableScreen and DisablePages each add one to their counter. They act only
 * while screenSwitch or pageSwitch is set, so a flag must be raised before the tweens report.
 */
using UnityEngine;

[AddComponentMenu("GameUI/Managering/PanelManager")]
public class PanelManager : MonoBehaviour {
	
	public MenuManager menu_manager = null;

	/// <summary>
	/// disablecount counts screen elements that have reported; elementcount is the total found in
	/// Awake.
	/// </summary>
	public int disablecount = 0;
	public int elementcount = 0;
	
	public PageManager pageManager = null;

    public bool containsPageManager = false;
	
	public bool screenSwitch = false;
	public bool pageSwitch = false;

    private bool ignoreOnceOnEnable = true;
	
	// functions ---------------------------------------------------------------------------
	
	//initialize all values and gameobjects
	//used at scene start or when first enabling the script gameobject
	public void Awake()
	{
        TweenPosition[] children = GetComponentsInChildren<TweenPosition>();

        for (int i = 0; i < children.Length; i++)
        {
            if (children[i].gameObject.CompareTag("screen"))
                if (children[i].tweenGroup == 2)
                    elementcount++;
        }
	}
	
	public void SetNewPageManager(PageManager _pageManager)
	{
		pageManager = _pageManager;
		
		// Counting only while the page's elementcount is 0 keeps a reused PageManager from being
		// counted twice.
		if(pageManager.elementcount == 0)
		{
            TweenPosition[] children = pageManager.GetComponentsInChildren<TweenPosition>();

            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].gameObject.CompareTag("page"))
                    if (children[i].tweenGroup == 2)
                        pageManager.elementcount++;
            }
		}
	}
	
	/// <summary>
	/// When the last screen element reports while a page switch is also running, the switch waits
	/// for the page counter to fill. Whichever of DisableScreen or DisablePages completes last
	/// resets both counters and flags and calls SwitchState.
	/// </summary>
	public void DisableScreen()
	{
		if (screenSwitch == false) return;
		
		disablecount++;
		
		if(disablecount == elementcount)
		{
            if (pageManager != null && pageSwitch == true)
            {
                if (pageManager.disablecount == pageManager.elementcount)
                {
                    pageManager.disablecount = 0;
                    disablecount = 0;

                    screenSwitch = false;
                    pageSwitch = false;

                    menu_manager.SwitchState();
                }
            }
            else
            {
                disablecount = 0;
                screenSwitch = false;
                menu_manager.SwitchState();
            }
		}
	}

    void OnEnable()
    {
        // Clears the counter and both flags on enable, so a switch cut short by deactivation does
        // not leave a half-filled count.
        if (ignoreOnceOnEnable)
        {
            // reset variables related to tweening
            disablecount = 0;

            screenSwitch = false;
            pageSwitch = false;
        }
        else
        {
            ignoreOnceOnEnable = false;
        }
    }
	
	public void DisablePages()
	{
		if (pageSwitch == false) return;
		
		pageManager.disablecount++;
		
		if(pageManager.disablecount == pageManager.elementcount)
		{
            if (screenSwitch == true)
            {
                //if not all the screen elements are gone then wait
                if (disablecount == elementcount)
                {
                    pageManager.disablecount = 0;
                    disablecount = 0;

                    screenSwitch = false;
                    pageSwitch = false;

                    menu_manager.SwitchState();
                }
            }
            else
            {
                pageManager.disablecount = 0;
                pageSwitch = false;

                menu_manager.SwitchState();
            }
		}
	}
}
