/*
 * Switches animated UI panels and keeps a back list. Each panel's Animator has a bool "Open"
 * parameter. Opening a panel activates it and pushes the previous panel onto m_Backlist, then
 * closes the current one. Closing clears the bool and starts a coroutine that deactivates the
 * panel once its animator reaches the closed state. OnEnable must run before any open call,
 * because it computes the parameter hash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScreenManager : MonoBehaviour
{
	private const string k_OpenTransitionName = "Open";
	private const string k_ClosedStateName = "GenericMenuClose";

	public Animator initiallyOpen;

	private Animator m_Open;
	private int m_OpenParameterId;
	private Animator m_PreviouslySelectedAnimator;
	public bool closeAfterTransition = true;
	/// <summary>
	/// Used as a stack of panels to return to; OpenLast pops from the end.
	/// </summary>
	public List<Animator> m_Backlist = new List<Animator>();


	/// <summary>
	/// Called when the object becomes enabled and active.
	/// </summary>
	public void OnEnable()
	{
		m_OpenParameterId = Animator.StringToHash(k_OpenTransitionName);

		if (initiallyOpen == null)
			return;

		OpenPanelRaw(initiallyOpen, true);
	}

	public void OpenLast()
	{
		// Throws on an empty list. It reopens without pushing the current panel, so going back
		// does not grow the list.
		var index = m_Backlist.Count - 1;
		var last = m_Backlist[index];
		m_Backlist.RemoveAt(index);
		OpenPanelRaw(last, false);
	}

	public void OpenPanel(Animator anim)
	{
		OpenPanelRaw(anim, true);
	}

	/// <summary>
	/// Opening the panel that is already open does nothing. Passing useBacklist false skips the
	/// push, as OpenLast does.
	/// </summary>
	public void OpenPanelRaw(Animator anim, bool useBacklist)
	{
		if (m_Open == anim)
			return;

		// Activate the new Panel
		anim.gameObject.SetActive(true);

		// Moving the panel to the last sibling draws it above its siblings.
		anim.transform.SetAsLastSibling();

		if (useBacklist && m_Open != null)
		{
    		m_Backlist.Add(m_Open);
		}
		// Runs after the push and before m_Open is replaced, so the outgoing panel gets its close
		// animation.
		CloseCurrent();

		m_Open = anim;
		m_Open.SetBool(m_OpenParameterId, true);

		GameObject go = FindFirstEnabledSelectable(anim.gameObject);
	}

	private static GameObject FindFirstEnabledSelectable (GameObject gameObject)
	{
		GameObject go = null;
		// Includes inactive children and then keeps the first that is active and interactable;
		// returns null if none qualifies.
		var selectables = gameObject.GetComponentsInChildren<Selectable> (true);
		foreach (var selectable in selectables)
		{
			if (selectable.IsActive () && selectable.IsInteractable ())
			{
				go = selectable.gameObject;
				break;
			}
		}
		return go;
	}

	public void CloseCurrent()
	{
		if (m_Open == null)
			return;

		// De-activate the Open state
		m_Open.SetBool(m_OpenParameterId, false);
		// The panel stays active until the coroutine sees it closed, so its close animation can
		// play.
		StartCoroutine(DisablePanelDelayed(m_Open));

		m_Open = null;
	}

	/// <summary>
	/// Polls once per frame. It stops when the closed state is reached or when the Open bool turns
	/// true again.
	/// </summary>
	IEnumerator DisablePanelDelayed(Animator anim)
	{
		bool closedStateReached = false;
		bool wantToClose = true;
		while (!closedStateReached && wantToClose)
		{
			// The state name is only checked outside transitions, so a blend toward the closed
			// state does not count yet.
			if (!anim.IsInTransition(0))
				closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(k_ClosedStateName);

			wantToClose = !anim.GetBool(m_OpenParameterId);

			yield return new WaitForEndOfFrame();
		}
		// The panel is deactivated only if it stayed closed, even when it was reopened after the last
		// check.
		if (closeAfterTransition && !anim.GetBool(m_OpenParameterId))
			anim.gameObject.SetActive(false);
	}
}
