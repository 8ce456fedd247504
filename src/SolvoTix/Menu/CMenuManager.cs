using System;
using System.Collections.Generic;
using UnityEngine;
using SolvoTix.Menu;

namespace SolvoTix
{
	/// <summary>
	/// Menu manager.
	/// Named menus (<see cref="CAddMenuComponent"/>) form a stack: ShowMenu pushes a menu and shows
	/// it, optionally hiding the one below; CloseActualMenu pops the top one and shows the one below
	/// again. Only menus in the stack are active. Every change reports whether the menu now on top
	/// pauses the game (SetShowMenuAction), and every shown menu is reported as a screen hit
	/// (SetGoogleAnalytics).
	/// Id menus (<see cref="CMenuBase"/>) are registered with AddMenu(CMenuBase), which calls their
	/// Init; they report opening and closing back here, and popups reopen the one below them when
	/// they close.
	/// </summary>
	public class CMenuManager : MonoBehaviour
	{
		#region Variables

		/// <summary>
		/// Named menus by name.
		/// </summary>
		private readonly Dictionary<string, CAddMenuComponent> menus = new Dictionary<string, CAddMenuComponent>();

		/// <summary>
		/// Stack of shown named menus; the last one is on top.
		/// </summary>
		private readonly List<CAddMenuComponent> menuStack = new List<CAddMenuComponent>();

		private Action<bool> showMenuAction;
		private Action<string> googleAnalytics;

		/// <summary>
		/// Id menus by id.
		/// </summary>
		private readonly Dictionary<int, CMenuBase> idMenus = new Dictionary<int, CMenuBase>(new IntDictionaryComparer());

		/// <summary>
		/// Id menus that are open, in order of opening.
		/// </summary>
		private readonly List<CMenuBase> openedIdMenus = new List<CMenuBase>();

		/// <summary>
		/// Popups waiting or shown, lowest priority first; the last one is the one shown.
		/// </summary>
		private readonly List<CMenuPopup> popupStack = new List<CMenuPopup>();

		private string actualMenu = string.Empty;

		/// <summary>
		/// Name of the named menu on top of the stack, or string.Empty when none is shown.
		/// </summary>
		public string actualShowingMenu
		{
			get { return actualMenu; }
		}

		#endregion

		#region Named menus

		/// <summary>
		/// Registers a named menu and hides it (unless it is already in the stack).
		/// </summary>
		public void AddMenu(CAddMenuComponent pMenu)
		{
			if(pMenu == null)
			{
				Debug.LogError("CMenuManager: menu to add is not assigned", this);
				return;
			}
			string t_Name = pMenu.MenuName;
			if(menus.ContainsKey(t_Name) && menus[t_Name] != pMenu)
			{
				Debug.LogError("CMenuManager: menu '" + t_Name + "' is added twice", this);
			}
			menus[t_Name] = pMenu;
			if(!menuStack.Contains(pMenu))
			{
				CUtils.SetActive(pMenu.gameObject, false);
			}
		}

		/// <summary>
		/// Shows the named menu and hides the one below (ShowMenu(pNameMenu, true)).
		/// </summary>
		/// <param name="pNameMenu">Name of a menu added with AddMenu.</param>
		public void ShowMenu(string pNameMenu)
		{
			ShowMenu(pNameMenu, true);
		}

		/// <summary>
		/// Pushes the named menu on the stack and shows it. With pHideParentMenu the menu below is
		/// hidden; otherwise the new menu opens over it. A menu already in the stack is moved to the
		/// top.
		/// </summary>
		/// <param name="pNameMenu">Name of a menu added with AddMenu.</param>
		/// <param name="pHideParentMenu">Hide the menu that was on top.</param>
		public virtual void ShowMenu(string pNameMenu, bool pHideParentMenu)
		{
			CAddMenuComponent t_Menu;
			if(pNameMenu == null || !menus.TryGetValue(pNameMenu, out t_Menu) || t_Menu == null)
			{
				Debug.LogError("CMenuManager: unknown menu '" + pNameMenu + "'", this);
				return;
			}

			menuStack.Remove(t_Menu);
			if(pHideParentMenu && menuStack.Count > 0)
			{
				CUtils.SetActive(menuStack[menuStack.Count - 1].gameObject, false);
			}
			menuStack.Add(t_Menu);
			CUtils.SetActive(t_Menu.gameObject, true);

			OnActualMenuChanged();
			if(googleAnalytics != null)
			{
				googleAnalytics(t_Menu.MenuName);
			}
		}

		/// <summary>
		/// Closes the menu on top of the stack; with pOpenParentMenu the menu below is shown again.
		/// Nothing happens when no menu is shown.
		/// </summary>
		/// <param name="pOpenParentMenu">Show the menu below the closed one.</param>
		public virtual void CloseActualMenu(bool pOpenParentMenu = true)
		{
			if(menuStack.Count == 0)
			{
				return;
			}

			CAddMenuComponent t_Closed = menuStack[menuStack.Count - 1];
			menuStack.RemoveAt(menuStack.Count - 1);
			if(t_Closed != null)
			{
				CUtils.SetActive(t_Closed.gameObject, false);
			}

			if(pOpenParentMenu && menuStack.Count > 0)
			{
				CAddMenuComponent t_Parent = menuStack[menuStack.Count - 1];
				if(t_Parent != null)
				{
					CUtils.SetActive(t_Parent.gameObject, true);
				}
			}

			OnActualMenuChanged();
		}

		/// <summary>
		/// Name of the named menu on top of the stack, or string.Empty when none is shown.
		/// </summary>
		public string GetActualMenu()
		{
			return actualMenu;
		}

		/// <summary>
		/// Sets the action called on every menu change with whether the menu now on top pauses the
		/// game (false when no menu is shown).
		/// </summary>
		public void SetShowMenuAction(Action<bool> pAction)
		{
			showMenuAction = pAction;
		}

		/// <summary>
		/// Sets the action called with the name of every menu shown (an analytics screen hit).
		/// </summary>
		public void SetGoogleAnalytics(Action<string> pAction)
		{
			googleAnalytics = pAction;
		}

		private void OnActualMenuChanged()
		{
			CAddMenuComponent t_Top = menuStack.Count > 0 ? menuStack[menuStack.Count - 1] : null;
			actualMenu = t_Top != null ? t_Top.MenuName : string.Empty;
			if(showMenuAction != null)
			{
				showMenuAction(t_Top != null && t_Top.PauseGame);
			}
		}

		#endregion

		#region Id menus (SolvoTix.Menu)

		/// <summary>
		/// Registers an id menu and initialises it with this manager; a menu open by default counts
		/// as open.
		/// </summary>
		public void AddMenu(CMenuBase pMenu)
		{
			idMenus[pMenu.GetMenuId()] = pMenu;
			if(pMenu.Init(this) != null && !openedIdMenus.Contains(pMenu))
			{
				openedIdMenus.Add(pMenu);
			}
		}

		/// <summary>
		/// Opens the id menu if it agrees (OnBeforeOpen). A popup goes into the popup stack by
		/// priority: shown at once when no shown popup has a higher priority (hiding that one),
		/// otherwise it waits until the popups above it close.
		/// </summary>
		public void ShowMenu(int pMenuId)
		{
			CMenuBase t_Menu;
			if(!idMenus.TryGetValue(pMenuId, out t_Menu))
			{
				Debug.LogError("CMenuManager: unknown menu id " + pMenuId, this);
				return;
			}
			if(!t_Menu.OnBeforeOpen())
			{
				return;
			}

			CMenuPopup t_Popup = t_Menu as CMenuPopup;
			if(t_Popup == null)
			{
				t_Menu.EnableMenu();
				return;
			}

			popupStack.Remove(t_Popup);
			int t_Index = popupStack.Count;
			while(t_Index > 0 && popupStack[t_Index - 1].Priority > t_Popup.Priority)
			{
				t_Index--;
			}
			popupStack.Insert(t_Index, t_Popup);
			if(t_Index == popupStack.Count - 1)
			{
				// Opened first, so the hidden popup's close callback finds the new one already open.
				t_Popup.EnableMenu();
				if(t_Index > 0)
				{
					CMenuPopup t_Below = popupStack[t_Index - 1];
					if(t_Below.MenuState == CMenuBase.EMenuState.Opened || t_Below.MenuState == CMenuBase.EMenuState.Opening)
					{
						t_Below.DisableMenu();
					}
				}
			}
		}

		/// <summary>
		/// Closes the open id menu with that id, if it agrees (OnBeforeClose).
		/// </summary>
		public void CloseMenu(int pMenuId)
		{
			CMenuBase t_Menu;
			if(!idMenus.TryGetValue(pMenuId, out t_Menu))
			{
				Debug.LogError("CMenuManager: unknown menu id " + pMenuId, this);
				return;
			}
			if(t_Menu.MenuState == CMenuBase.EMenuState.Closed || t_Menu.MenuState == CMenuBase.EMenuState.Closing)
			{
				return;
			}
			CMenuPopup t_Popup = t_Menu as CMenuPopup;
			if(t_Popup != null)
			{
				// A closed popup leaves the stack; the one below is reopened in OnPopupClose.
				popupStack.Remove(t_Popup);
			}
			if(t_Menu.OnBeforeClose())
			{
				t_Menu.DisableMenu();
			}
		}

		/// <summary>
		/// Called by an id menu when it has opened.
		/// </summary>
		public void OnMenuOpen(CMenuBase pMenu)
		{
			if(!openedIdMenus.Contains(pMenu))
			{
				openedIdMenus.Add(pMenu);
			}
		}

		/// <summary>
		/// Called by an id menu when it has closed.
		/// </summary>
		/// <param name="pMenu">The closed menu.</param>
		/// <param name="pCloseInterupted">Its close interrupted a running open or close.</param>
		public void OnMenuClose(CMenuBase pMenu, bool pCloseInterupted)
		{
			openedIdMenus.Remove(pMenu);
		}

		/// <summary>
		/// Called by a popup when it has closed: the popup now on top of the popup stack is shown
		/// again.
		/// </summary>
		public void OnPopupClose()
		{
			if(popupStack.Count == 0)
			{
				return;
			}
			CMenuPopup t_Top = popupStack[popupStack.Count - 1];
			if(t_Top.MenuState == CMenuBase.EMenuState.Closed)
			{
				t_Top.EnableMenu();
			}
		}

		#endregion
	}
}
