/*
 * Holds two interface flags: a click flag that SetGUIClicked raises and a coroutine lowers again
 * when it resumes after its zero-second wait, and a modal flag that is set and read directly.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUIInteractionManager:MonoBehaviour
{
	bool guiClicked = false;
	bool modalDisplayed = false;
	
	public virtual void SetGUIClicked (  ) 
	{
		
		StartCoroutine(SetGUIClickedCoroutine());
		
	}
	
	IEnumerator SetGUIClickedCoroutine (  ) 
	{
		
		guiClicked = true;
		yield return new WaitForSeconds(.0f);
		guiClicked = false;
		
	}
	
	public virtual bool IsGUIClicked (  ) 
	{
	
		return guiClicked;
		
	}
	
	public virtual void SetModalDisplayed ( bool displayed  ) 
	{
	
		modalDisplayed = displayed;
		
	}
	
	public virtual bool IsModalDisplayed (  ) 
	{
	
		return modalDisplayed;
	
	}

}
