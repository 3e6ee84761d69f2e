/*
 * On release of the Escape key, hides every open window whose escape action is Hide or Toggle, or
 * HideIfFocused while focused; only when no window was hidden does it show each closed window set
 * to Toggle.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class UIWindowManager : MonoBehaviour
    {
	    
	    protected virtual void Update()
	    {
		    if(Input.GetKeyUp(KeyCode.Escape))
		    {
				bool noWindowHidden = true;
				List<UIWindow> windows = UIWindow.GetWindows();
				foreach (UIWindow window in windows)
				{
					if ( (window.escapeKeyAction != UIWindow.EscapeKeyAction.None)
						&& (window.IsOpen == true) )
					{
						if ( (window.escapeKeyAction == UIWindow.EscapeKeyAction.Hide) || 
							( (window.escapeKeyAction == UIWindow.EscapeKeyAction.Toggle))
							|| ((window.escapeKeyAction == UIWindow.EscapeKeyAction.HideIfFocused)
							&& (window.IsFocused == true) 
				    	    )
						)
				    	{
					    	window.Hide();
							noWindowHidden = false;

				    	}
					}
				}
				// A Toggle window hidden by this same key press sets the flag to false, so the
				// show pass is skipped and that window is not reopened.
				if (noWindowHidden == true)
				{
					foreach (UIWindow window in windows)
					{
						if (window.IsOpen == false && window.escapeKeyAction == UIWindow.EscapeKeyAction.Toggle)
						{
							window.Show();
						}
					}
				}
		    }
	    }
    }
}
