/*
 * Drives a home screen that shows a fixed set of grids for one home and a box list of the player's
 * items, three per page. ShowById stores the home id and does nothing more if the player's home
 * data lacks it. Otherwise it loads the grid data, redraws the current box page, shows the panel
 * and refreshes every grid. A drag that ends on the panel clears all grid masks and, unless it
 * came from the box, refreshes the target grid and the box page. curPage is shared by showCurPage
 * and the list renderer.
 */
using System;
using FairyGUI;
using UnityEngine;

namespace Game
{
	public class HomePanel : BasePanel
	{
		int homeid;
		GGroup boxGroup;
		GComponent boxBtn;
		/// <summary>
		/// Items per box page. renderItemlist and showCurPage also use the literal 3, so the page
		/// size is set in all three places.
		/// </summary>
		int pageItemCount = 3;
		HomeGrid[] gridArray;
		GButton closeBtn;
		HomeGridData[] griddatas;
		GList itemList;
		GButton handbookBtn;
		GComponent preBtn,nextBtn;
		/// <summary>
		/// Index of the box page on screen. renderItemlist adds curPage times three to each row
		/// index, so it must be set before numItems changes.
		/// </summary>
		int curPage;
		GButton exitBoxBtn;
		HandBookCom handbookCom ;
		bool handbookFlag;
		Transition handbookTrans;
		public HomePanel()
		{
			PanelName = "HomePanel";
			pkgName = "Home";
			objName = "HomePanel";
			CreateUI();
		}

		protected override void OnInit()
		{
			base.OnInit();
			boxBtn = contentPane.GetChild("boxBtn").asCom;
			boxGroup = contentPane.GetChild("n18").asGroup;
			gridArray = new HomeGrid[HomeConst.HomeGridCount];
			for (int i = 0;i<gridArray.Length; i++)
			{
				// The as cast yields a HomeGrid only because setItemExtension registers that class
				// for the HomeGrid package item. Children must be named grid0, grid1 and so on up
				// to the count.
				gridArray[i] = contentPane.GetChild("grid"+i).asCom as HomeGrid;
			}
			handbookBtn = contentPane.GetChild("handbookBtn").asButton;
			handbookBtn.onClick.Add(clickHandBook);
			closeBtn = contentPane.GetChild("closeBtn").asButton;
			closeBtn.onClick.Add(Hide);
			itemList = contentPane.GetChild("itemList").asList;
			boxBtn.onClick.Add(clickBox);
			// The renderer is set before showCurPage at the end of OnInit assigns numItems, which
			// triggers rendering.
			itemList.itemRenderer = renderItemlist;
			handbookTrans = contentPane.GetTransition("t0");
			exitBoxBtn = contentPane.GetChild("n23").asButton;
			exitBoxBtn.onClick.Add(clickExitBox);

			preBtn = contentPane.GetChild ("preBtn").asCom;
			nextBtn = contentPane.GetChild ("nextBtn").asCom;
			preBtn.onClick.Add (clickPreBtn);
			nextBtn.onClick.Add (clickNextBtn);
			// This must follow the fetch of handbookTrans above, since checkHandbook may play it.
			// The flag it sets is checked only here, at init.
			checkHandbook ();
			contentPane.onDrop.Add (dropEnd);
			showCurPage(0);
		}

		protected override void setItemExtension()
		{
			base.setItemExtension();
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "HomeGrid"), typeof(HomeGrid));
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "HomeGridItem"), typeof(HomeGridItem));
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "HomeBoxItem"), typeof(HomeBoxItem));
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "HomeGridMask"), typeof(HomeGridMask));
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "HomeBoxTip"), typeof(HomeItemTip));
			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "HomeHandBook"), typeof(HandBookCom));

			UIObjectFactory.SetPackageItemExtension(UIPackage.GetItemURL(pkgName, "HomeHandTag"), typeof(HomeHandTag));
		}

		protected override void DoShowAnimation()
		{
			UIUtils.ShowPanelAnim(this);
			base.DoShowAnimation();
		}

		protected override void DoHideAnimation()
		{
			UIUtils.HidePanelAnim(this);		
		}


		protected override void OnShown()
		{
			base.OnShown();
			AppMain.Inst.SoundMgr.PlayBackGroundById (3, true,false);
			UIUtils.ShowOverScreenPanelAllHide ();
		}

		protected override void OnHide()
		{
			base.OnHide();
			UIUtils.HideOverScreenPanel ();
		}

		public void ShowById(int id)
		{
			// homeid is overwritten even when the id is unknown and the panel is not shown.
			this.homeid = id;
			if(!GlobalData.Player.HomeData.HomeDic.ContainsKey(id))
			{
				return;
			}
			griddatas =GlobalData.Player.HomeData.GetHomeDatas (homeid);
			// The box page is redrawn before Show, and the grids are refreshed after it, each with
			// the stored homeid and its own index.
			RefreshBoxItem ();
			this.Show();
			refreshGrids ();
		}

		public void RefreshBoxItem()
		{
			showCurPage(curPage);
		}

		void renderItemlist(int index, GObject obj)
		{ 
			HomeBoxItem item = (HomeBoxItem)obj;
			// For example, page 2 and row 1 read ItemList[7].
			item.SetData(GlobalData.Player.HomeData.ItemList[curPage*3+index]);

		}

		void refreshGrids()
		{
			for(int i = 0; i< gridArray.Length; i++)
			{
				gridArray[i].RefreshGrid (homeid, i);
			}


		}




		public void ShowMask(int id)
		{
			foreach(HomeGrid grid in gridArray)
			{
				grid.CheckTakeIn (id);
			}
		}








		void clickBox()
		{
			// The box button and the exit button (clickExitBox below) both toggle the group, so
			// either one opens or closes it.
			boxGroup.visible = !boxGroup.visible;
		}

		void clickExitBox()
		{
			boxGroup.visible = !boxGroup.visible;
		}

		public void HideMasks()
		{
			foreach(HomeGrid grid in gridArray)
			{
				grid.ClearMasks ();
			}

		
		}

		public void dropEnd(EventContext con)
		{
			// The drop's data must be a HomeMoveData, or this cast throws.
			HomeMoveData data = (HomeMoveData)con.data;
			HideMasks ();
			// Moves from the box only clear the masks. Other moves refresh one grid and the box
			// page.
			if (data.sourType == HomeConst.HomeSourceBox)
			{
				return;
			}
			RefreshGridByMoveData (data);
			RefreshBoxItem ();
		}


		public void RefreshGridByMoveData(HomeMoveData moveData)
		{
			// gridid must lie in 0 to HomeGridCount minus 1 to index gridArray.
			gridArray [moveData.gridid].RefreshGrid (homeid, moveData.gridid);

		}


		void clickHandBook()
		{
			if (!handbookFlag) {
				return;
			}
			// The first click creates the handbook, centres it and adds it to the pane. Later
			// clicks only make it visible again.
			if (handbookCom == null) {
				handbookCom = UIPackage.CreateObject ("Home", "HomeHandBook").asCom as HandBookCom;
				handbookCom.Center ();
				contentPane.AddChild (handbookCom);
			
			}
			else {
				handbookCom.visible = true;
			}
		}



		void checkHandbook()
		{

			if (GlobalData.Player.HomeData.GetFishHandBookByIndex (0) != null) {
				handbookFlag = true;
				// Int32.MaxValue as the repeat count with no delay keeps the handbook transition
				// looping.
				handbookTrans.Play (Int32.MaxValue, 0, null);
			} else {
				handbookFlag = false;
			}

		}



		/// <summary>
		/// Out-of-range pages are ignored and curPage is kept, so prev on page 0 and next on the
		/// last page do nothing; a refresh of a page past the last shows the last page.
		/// </summary>
		void showCurPage(int page)
		{
			if(page < 0)
			{
				return;
			}
			int itemCount = GlobalData.Player.HomeData.ItemList.Count;
			int pagecount = 0;
			// Ceiling division: 7 items give 7 / 3 = 2 with a remainder, so 3 pages. 6 items give
			// exactly 2.
			if (itemCount % pageItemCount == 0) {
				pagecount = itemCount / pageItemCount;
			} else {
				pagecount = itemCount / pageItemCount + 1;
			}
			// With no items, the list is emptied and curPage is left unchanged.
			if (pagecount == 0) {
				itemList.numItems = 0;
				return;
			}
			if (page >= pagecount) {
				if (page != curPage) {
					return;
				}
				page = pagecount - 1;
			}
			curPage = page;
			// Three rows when at least three items remain from this page's start. For example, 7
			// items on page 2: 6 + 2 = 8 is not less than 7, so 7 - 6 = 1 row.
			if (curPage * pageItemCount +2 < GlobalData.Player.HomeData.ItemList.Count) {
				itemList.numItems = 3;
			} else {
				itemList.numItems = GlobalData.Player.HomeData.ItemList.Count -curPage*pageItemCount;
			}

		}

		void clickPreBtn()
		{
			showCurPage (curPage - 1);
		}

		void clickNextBtn()
		{
			
			showCurPage (curPage + 1);

		}


	}
}
